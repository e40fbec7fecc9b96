using UnityEngine;

public class MoonScript2 : MonoBehaviour {
	
	Transform myTransform;
	
	void Awake()
	{
		myTransform = this.transform;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Looked up each frame, and throws unless an active object named SolCube exists.
		myTransform.RotateAround (GameObject.Find ("SolCube").transform.position, Vector3.up, -5 * Time.deltaTime);
	}
}
