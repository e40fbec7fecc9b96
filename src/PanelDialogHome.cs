using UnityEngine;

public class PanelDialogHome : MonoBehaviour {
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	// On click Home React
	void OnClick(){
		// Deactivating the object hides the panel until something enables it again.
		this.gameObject.SetActive (false);
	}
}
