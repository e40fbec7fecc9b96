/*
 * Picks the texture and GameButtonGUI type of the right-hand game button from the player action.
 * Edit gives back-to-editor and Admin gives refuse. Any other action, Play included, gives back to
 * the last panel.
 */
using UnityEngine;

public class SwitchButtonRight : MonoBehaviour {

	public Texture2D edit;
	public Texture2D back;
	public Texture2D refuse;

	// Use this for initialization
	void Start () {
	
		if(GlobalVars.Instance.playerAction == GlobalEnums.enumPlayerAction.Edit){
			GetComponent<UITexture>().mainTexture = edit;
			transform.parent.GetComponent<GameButtonGUI>().buttonType = GlobalEnums.enumGUIGameButton.BackEditor;
		}
		else if(GlobalVars.Instance.playerAction == GlobalEnums.enumPlayerAction.Admin){
				GetComponent<UITexture>().mainTexture = refuse;
				transform.parent.GetComponent<GameButtonGUI>().buttonType = GlobalEnums.enumGUIGameButton.Refuse;
		}
		else{
			GetComponent<UITexture>().mainTexture = back;
				transform.parent.GetComponent<GameButtonGUI>().buttonType = GlobalEnums.enumGUIGameButton.BackLastPanelEditor;
		}
		
	}
		
	// Update is called once per frame
	void Update () {
	
	
	}
	

}
