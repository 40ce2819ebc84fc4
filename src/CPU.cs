/*
 * Moves the paddle toward where the ball will cross the paddle's x. It works this out from the
 * ball's velocity and moves only while the ball heads in +x; otherwise it stands still.
 */
using UnityEngine;

public class CPU : MonoBehaviour 
{
	
	public Transform Ball;
	public Transform PCU;
	
	public Vector2 velocity;
	public Rigidbody2D rb2D;
	public Rigidbody2D rbBall;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		float horizontalDistance = PCU.position.x - Ball.position.x;
		float timeToContact = horizontalDistance / rbBall.velocity.x ;
		float initialYPosition = Ball.position.y;
		// Linear forecast: with the paddle at x 8, the ball at x 2 and velocity (6, 3), contact
		// comes in 1 second at y 3.
		float finalYPosition = initialYPosition + rbBall.velocity.y * timeToContact;
	

		
		
		// Move up
		if( finalYPosition > PCU.position.y + .5f && rbBall.velocity.x > 0f)
		{
			rb2D.velocity = velocity; 
		}
		
		// Move down
		else if( finalYPosition < PCU.position.y - .5f && rbBall.velocity.x > 0f)
		{
			rb2D.velocity = -velocity; 
		}
		
		// Don't move
		else
		{
			rb2D.velocity = new Vector2(0f,0f);
		}
	}
}
