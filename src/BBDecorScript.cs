using UnityEngine;

public class BBDecorScript : MonoBehaviour {

	public Material[] materials;

	// Use this for initialization
	void Start () {
		// Picks one material at random per instance; the array must hold at least one entry, or
		// indexing fails.
		transform.GetComponent<Renderer>().material=materials[Random.Range(0,materials.Length)];
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
