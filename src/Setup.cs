/*
 * Fits four boundary colliders to the camera view, places the paddles and the ball, and draws the
 * score. Goal calls the static Score to raise the shared counters. OnGUI reads the counters and,
 * once either reaches 5, shows the result with a menu button. Update refits the walls each frame
 * and, after a result, keeps the ball centered.
 */
using UnityEngine;

public class Setup : MonoBehaviour {
	
	public Camera mainCam;
	public AudioSource click;
	public AudioSource win;
	public AudioSource lose;
	public BoxCollider2D botWall;
	public BoxCollider2D topWall;
	public BoxCollider2D leftWall;
	public BoxCollider2D rightWall;
	public Transform P1;
	public Transform P2;
	public Transform Ball;
	/// <summary>
	/// These are static so Goal can reach them without a reference, and Start zeroes them because
	/// statics keep their values when the scene loads again.
	/// </summary>
	public static int P1Score = 0;
	public static int P2Score = 0;
	public GUISkin skin;
	/// <summary>
	/// Set when a score of 5 is first drawn; it stops the result sound from replaying and tells
	/// Update to hold the ball.
	/// </summary>
	bool done = false;
	
	// Use this for initialization
	void Start () {
		P1Score = 0;
		P2Score = 0;
		// On a camera centered at the origin, screen x 2×width maps to three half-widths, so a
		// half-width of 10 gives a wall 30 wide. The +.5 rests this 1-unit-thick wall on the top
		// edge.
		topWall.size = new Vector2(mainCam.ScreenToWorldPoint(new Vector3(Screen.width*2, 0f, 0f)).x, 1.0f);
		topWall.offset = new Vector2(0f, mainCam.ScreenToWorldPoint(new Vector3(0.0f, Screen.height, 0f)).y + .5f);
		botWall.size = new Vector2(mainCam.ScreenToWorldPoint(new Vector3(Screen.width*2, 0f, 0f)).x, 1.0f);
		botWall.offset = new Vector2(0f,-mainCam.ScreenToWorldPoint(new Vector3(0.0f, Screen.height, 0f)).y - .5f);
		rightWall.size = new Vector2(1f, mainCam.ScreenToWorldPoint(new Vector3(0.0f, Screen.height*2, 0f)).y);
		// Screen x 1.5×width maps to twice the half-width; halving that gives the edge, and +.5
		// sets the wall just outside it. For a half-width of 10 this gives 20, then 10, then 10.5.
		rightWall.offset = new Vector2(.5f + .5f * mainCam.ScreenToWorldPoint(new Vector3(Screen.width*1.5f, 0f, 0f)).x, 0f);
		leftWall.size = new Vector2(1f, mainCam.ScreenToWorldPoint(new Vector3(0.0f, Screen.height*2, 0f)).y);
		leftWall.offset = new Vector2(-.5f - .5f * mainCam.ScreenToWorldPoint(new Vector3(Screen.width*1.5f, 0f, 0f)).x , 0f);
		P1.position = new Vector3(mainCam.ScreenToWorldPoint(new Vector3(75f, 0f, 0f)).x, 0.0f, 0.0f);
		P2.position = new Vector3(mainCam.ScreenToWorldPoint(new Vector3((Screen.width - 74.9f), 0f, 0f)).x, 0.0f, 0.0f);
		Ball.position = new Vector3(mainCam.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0f, 0f)).x, 0.0f, 0.0f);
	}
	
	/// <summary>
	/// Any name other than RWall counts for P2, so only the right goal scores for P1.
	/// </summary>
	public static void Score(string wallName) {
		if (wallName == "RWall")
		{
			P1Score++;
		}
		else
		{
			P2Score++;
		}
	}
	public void MainMenu(){
		Application.LoadLevel("MainScreen");
	}
	
	public void OnGUI()
	{
		GUI.skin = skin;
		GUI.Label(new Rect((Screen.width / 2) - (150) - 12, 20, 100, 100), "" + P1Score);
		GUI.Label(new Rect((Screen.width / 2) + 150 - 12, 20, 100, 100), "" + P2Score);
		if(P1Score == 5)
		{
			GUI.Label(new Rect((Screen.width/2)-(300/3), (Screen.height/2)-(200/2), 300, 200), "You Win!");
			// OnGUI runs many times per frame, so this flag is what keeps the sound to one play.
			if (!done){
				win.Play ();
			}
			done = true;
			if (GUI.Button(new Rect((Screen.width/2)-(250/2), (Screen.height/2)+(200/2), 250, 100), "Back to Main Menu"))
			{
				click.Play();
				MainMenu();
			}
		}
		else if(P2Score == 5)
		{
			GUI.Label(new Rect((Screen.width/2)-(300/3), (Screen.height/2)-(200/2), 300, 200), "You Lose...");
			if (!done){
				lose.Play ();
			}
			done = true;
			if (GUI.Button(new Rect((Screen.width/2)-(250/2), (Screen.height/2)+(200/2), 250, 100), "Back to Main Menu"))
			{
				click.Play();
				MainMenu();
			}
		}
		
	}
	
	
	// Update is called once per frame
	void Update () {
		// The layout is recomputed every frame so the walls follow changes in screen size.
		topWall.size = new Vector2(mainCam.ScreenToWorldPoint(new Vector3(Screen.width*2, 0f, 0f)).x, 1.0f);
		topWall.offset = new Vector2(0f, mainCam.ScreenToWorldPoint(new Vector3(0.0f, Screen.height, 0f)).y + .5f);
		botWall.size = new Vector2(mainCam.ScreenToWorldPoint(new Vector3(Screen.width*2, 0f, 0f)).x, 1.0f);
		botWall.offset = new Vector2(0f,-mainCam.ScreenToWorldPoint(new Vector3(0.0f, Screen.height, 0f)).y - .5f);
		rightWall.size = new Vector2(1f, mainCam.ScreenToWorldPoint(new Vector3(0.0f, Screen.height*2, 0f)).y);
		rightWall.offset = new Vector2(.5f + .5f * mainCam.ScreenToWorldPoint(new Vector3(Screen.width*1.5f, 0f, 0f)).x, 0f);
		leftWall.size = new Vector2(1f, mainCam.ScreenToWorldPoint(new Vector3(0.0f, Screen.height*2, 0f)).y);
		leftWall.offset = new Vector2(-.5f - .5f * mainCam.ScreenToWorldPoint(new Vector3(Screen.width*1.5f, 0f, 0f)).x , 0f);
		if(done)
			Ball.position = new Vector3(mainCam.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0f, 0f)).x, 0.0f, 0.0f);
	}
}
