using UnityEngine;

/// <summary>
/// Both callbacks are empty, so this component does nothing at runtime.
/// </summary>
public class CameraCinematic001 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
