/*
 * Start and Update are both empty; the component has no state.
 */
using UnityEngine;

public class PanelTouch : MonoBehaviour {
	
	//----------------
	//	Intialisation
	//----------------
	
	void Start () 
	{
		
	}
	
	void Update () 
	{	
		
	}
}
