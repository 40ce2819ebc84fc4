/*
 * Plays a click sound, then loads the named scene or quits.
 */
using UnityEngine;

public class ChangeScene : MonoBehaviour {

	public AudioSource click;
	public void ChangeToScene(string name)
	{
		click.Play();
		Application.LoadLevel(name);
	}
	public void Quit(){
		click.Play();
		Application.Quit();
	}
}
