/*
 * Same as Goal, except that points are credited through Setup1.
 */
using UnityEngine;

public class Goal1 : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D col) {

		if(col.name == "Ball"){
			Setup1.Score(transform.name);
			col.gameObject.SendMessage("resetBall");
		}
	}
}
