using UnityEngine;


public class MoonScript : MonoBehaviour {

	Transform myTransform;

	void Awake()
	{
		myTransform = this.transform;
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// In FixedUpdate, Time.deltaTime is the fixed step, so this turns -15 degrees per second.
		myTransform.Rotate (Vector3.up, -15 * Time.deltaTime);
	
	}
}
