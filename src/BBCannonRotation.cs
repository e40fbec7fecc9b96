using UnityEngine;

public class BBCannonRotation : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// Turns 50 degrees per second around two axes, scaled by frame time.
		transform.Rotate(Vector3.up, -50 * Time.deltaTime);
		transform.Rotate(Vector3.left, -50 * Time.deltaTime);		
	}
}
