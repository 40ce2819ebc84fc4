using UnityEngine;
using System.Collections;

/// <summary>
/// Ball behaviour: serves after a delay, re-serves after a goal, and speeds up and deflects on
/// paddle hits.
/// </summary>
public class BallCont : MonoBehaviour 
{
	
	private float w;
    public Rigidbody2D rb2D;
	public float vx;
	public float vy;
	
	public Collision2D col;
	public Camera mainCam;
	public AudioSource hit;
	
	// Use this for initialization
	void Start () 
	{
		w = UnityEngine.Screen.width;
		// Centres the ball horizontally on the screen at world y 0 before the first serve.
		rb2D.position = new Vector3(mainCam.ScreenToWorldPoint(new Vector3(w/2, 0.0f, 0.0f)).x, 0.0f, 0.0f);
		StartCoroutine("FirstServe");
	}
	
	/// <summary>
	/// First serve waits two seconds; the coroutine is started by name, so renaming it breaks the
	/// call.
	/// </summary>
	IEnumerator FirstServe()
	{
		yield return new WaitForSeconds(2);
		Serve();
		
	}
	/// <summary>
	/// Re-serve after a goal waits one second; also started by name from resetBall.
	/// </summary>
	IEnumerator ServeAfterGoal()
	{
		yield return new WaitForSeconds(1);
		Serve();
		
	}
	void Serve()
	{
		// Random.Range with ints excludes the upper bound, so right is 0 or 1 and each side is served
		// half the time.
		int right = Random.Range(0,2);
		rb2D = GetComponent<Rigidbody2D>();
		rb2D.velocity = new Vector2(-vx, vy);
		//velocity is left and up
		if(right == 1)
			rb2D.velocity = new Vector2(vx, vy);
		//velocity is right and up

	}
	/// <summary>
	/// Called by name through SendMessage from the goal scripts, so the name must stay as is.
	/// </summary>
	void resetBall()
	{
		rb2D.velocity = new Vector2(0.0f, 0.0f);
		transform.position = new Vector2(0.0f, 0.0f);
		StartCoroutine("ServeAfterGoal");

	}

	public void stopBall(){
		rb2D.velocity = new Vector2(0.0f, 0.0f);
		transform.position = new Vector2(0.0f, 0.0f);
	}
	
	void OnCollisionEnter2D(Collision2D col)
	{
		// Only objects tagged "Player" (paddles) change the ball's speed; walls just bounce it.
		if(col.collider.tag == "Player")
		{
			hit.pitch = Random.Range(0.8f, 1.4f);
			hit.Play();
			float velY = rb2D.velocity.y;
			float velX = rb2D.velocity.x;
			// Inside ±35 the paddle's vertical velocity / 5 is added, e.g. paddle 10 up gives +2;
			// outside, velY is clamped to ±35.
			if(velY <= 35 && velY >= -35){
				velY += col.collider.attachedRigidbody.velocity.y /5;
			}
			else if(velY > 0){
				velY = 35;
			}else{
				velY = -35;
			}
			
			// Each hit multiplies horizontal speed by 1.05 (10 becomes 10.5) until it passes ±20,
			// then it is clamped to ±20.
			if(velX <= 20 && velX >= -20){
				velX = velX * 1.05f; 
			}
			else if(velX > 0){
				velX = 20;
			}else{
				velX = -20;
			}
			rb2D.velocity = new Vector2(velX, velY);
		}
	}
	
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
