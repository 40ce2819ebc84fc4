/*
 * Sets the paddle to a fixed velocity while up is held, to its negative while down is held (up
 * wins ties), and otherwise stops it.
 */
using UnityEngine;

public class Thigies : MonoBehaviour {
	public Vector2 velocity;
	public KeyCode up;
	public KeyCode down;
	public Rigidbody2D rb2D;
	public int bitch;
	void Start () 
	{
		rb2D = GetComponent<Rigidbody2D>();
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKey(up))
		{
			rb2D.velocity = velocity;
		}
		else if(Input.GetKey(down))
		{
			rb2D.velocity = -velocity;
		}
		else
		{
			rb2D.velocity = new Vector2(0.0f, 0.0f);
		}
		
		
	}
}
