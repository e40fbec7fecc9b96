/*
 * Shows or hides the delete texture through showCross; the component keeps no other state.
 */
using UnityEngine;

public class PanelItemSelected : MonoBehaviour {
	
	//----------------
	//	UI Component
	//----------------
	
	public UITexture delete;
	
	//----------------
	//	Intialisation
	//----------------
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
	
	//----------------
	//	Methods
	//----------------	
	
	public void showCross(bool active)
	{
		delete.gameObject.SetActive(active);
	}
}
