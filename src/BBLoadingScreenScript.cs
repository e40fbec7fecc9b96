/*
 * Plays the attached AudioSource each time playDoing is called.
 */
using UnityEngine;

public class BBLoadingScreenScript : MonoBehaviour {

	public void playDoing() {
		GetComponent<AudioSource>().Play();
	}
}
