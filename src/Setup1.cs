/*
 * Has the same layout, score and menu logic as Setup, but announces which player won; Goal1 feeds
 * its Score. The walls are refitted every frame and the ball is held at center after a result.
 */
using UnityEngine;

public class Setup1 : MonoBehaviour {
	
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
	/// These statics are raised by Goal1 and zeroed in Start so that a reloaded scene starts from
	/// 0–0.
	/// </summary>
	public static int P1Score = 0;
	public static int P2Score = 0;
	public GUISkin skin;
	/// <summary>
	/// Becomes true once a side reaches 5; it gates the one-time sound and makes Update pin the
	/// ball.
	/// </summary>
	bool done = false;
	
	// Use this for initialization
	void Start () {
		P1Score = 0;
		P2Score = 0;
		// The wall spans three screen half-widths so it overhangs both corners, and its offset of
		// the top edge +.5 keeps the 1-unit wall outside the view.
		topWall.size = new Vector2(mainCam.ScreenToWorldPoint(new Vector3(Screen.width*2, 0f, 0f)).x, 1.0f);
		topWall.offset = new Vector2(0f, mainCam.ScreenToWorldPoint(new Vector3(0.0f, Screen.height, 0f)).y + .5f);
		botWall.size = new Vector2(mainCam.ScreenToWorldPoint(new Vector3(Screen.width*2, 0f, 0f)).x, 1.0f);
		botWall.offset = new Vector2(0f,-mainCam.ScreenToWorldPoint(new Vector3(0.0f, Screen.height, 0f)).y - .5f);
		rightWall.size = new Vector2(1f, mainCam.ScreenToWorldPoint(new Vector3(0.0f, Screen.height*2, 0f)).y);
		// The right edge sits at half of screen x 1.5×width: with a half-width of 8 that gives 16,
		// then 8, then 8.5 after adding half the wall's thickness.
		rightWall.offset = new Vector2(.5f + .5f * mainCam.ScreenToWorldPoint(new Vector3(Screen.width*1.5f, 0f, 0f)).x, 0f);
		leftWall.size = new Vector2(1f, mainCam.ScreenToWorldPoint(new Vector3(0.0f, Screen.height*2, 0f)).y);
		leftWall.offset = new Vector2(-.5f - .5f * mainCam.ScreenToWorldPoint(new Vector3(Screen.width*1.5f, 0f, 0f)).x , 0f);
		P1.position = new Vector3(mainCam.ScreenToWorldPoint(new Vector3(75f, 0f, 0f)).x, 0.0f, 0.0f);
		P2.position = new Vector3(mainCam.ScreenToWorldPoint(new Vector3((Screen.width - 74.9f), 0f, 0f)).x, 0.0f, 0.0f);
		Ball.position = new Vector3(mainCam.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0f, 0f)).x, 0.0f, 0.0f);
	}
	
	/// <summary>
	/// A ball entering RWall credits P1, and any other goal name credits P2.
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
		// P1 is tested first, so if both scores somehow read 5 only P1's result shows.
		if(P1Score == 5)
		{
			GUI.Label(new Rect((Screen.width/2)-(300/3), (Screen.height/2)-(200/2), 300, 200), "P1  Win!");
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
			GUI.Label(new Rect((Screen.width/2)-(300/3), (Screen.height/2)-(200/2), 300, 200), "P2  Win!");
			if (!done){
				// A P2 win still plays the lose clip.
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
		topWall.size = new Vector2(mainCam.ScreenToWorldPoint(new Vector3(Screen.width*2, 0f, 0f)).x, 1.0f);
		topWall.offset = new Vector2(0f, mainCam.ScreenToWorldPoint(new Vector3(0.0f, Screen.height, 0f)).y + .5f);
		botWall.size = new Vector2(mainCam.ScreenToWorldPoint(new Vector3(Screen.width*2, 0f, 0f)).x, 1.0f);
		botWall.offset = new Vector2(0f,-mainCam.ScreenToWorldPoint(new Vector3(0.0f, Screen.height, 0f)).y - .5f);
		rightWall.size = new Vector2(1f, mainCam.ScreenToWorldPoint(new Vector3(0.0f, Screen.height*2, 0f)).y);
		rightWall.offset = new Vector2(.5f + .5f * mainCam.ScreenToWorldPoint(new Vector3(Screen.width*1.5f, 0f, 0f)).x, 0f);
		leftWall.size = new Vector2(1f, mainCam.ScreenToWorldPoint(new Vector3(0.0f, Screen.height*2, 0f)).y);
		leftWall.offset = new Vector2(-.5f - .5f * mainCam.ScreenToWorldPoint(new Vector3(Screen.width*1.5f, 0f, 0f)).x , 0f);

		// After a result the ball is moved to screen center every frame.
		if(done)
			Ball.position = new Vector3(mainCam.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0f, 0f)).x, 0.0f, 0.0f);
	}
}
