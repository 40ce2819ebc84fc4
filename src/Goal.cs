/*
 * When Ball enters, credits a point in Setup, then resets the ball.
 */
using UnityEngine;

public class Goal : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D col) {

		if(col.name == "Ball"){
			Setup.Score(transform.name);
			col.gameObject.SendMessage("resetBall");
		}
	}
}
