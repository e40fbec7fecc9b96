/*
 * Handles a click on a community level entry. It takes the level at its index from the
 * PanelCommunity list that matches its button type, stores it in GlobalVars with the play or admin
 * action, and loads the test scene.
 */
using UnityEngine;



public class ItemCommunity : MonoBehaviour {

	public UILabel labelLvlName;
	public UILabel labelUserName;
	public UITexture texture;

	public Texture2D fav;
	public Texture2D last;
	public Texture2D popular;

	public GlobalEnums.enumBtnCommunity btn;
	/// <summary>
	/// Found three levels up in Start, so the entry must sit at that depth under a PanelCommunity.
	/// </summary>
	PanelCommunity parent;

	/// <summary>
	/// Position of this entry's level in the parent's list for btn; it must be a valid index in
	/// that list.
	/// </summary>
	public int index;

	public UITexture cross;

	// Use this for initialization
	void Start () {

		parent =transform.parent.parent.parent.GetComponent<PanelCommunity>();
	
	}
	
	// Update is called once per frame
	void Update () {
	
	
	 
	}

	void OnClick(){

		// tmp is cleared so the test scene does not reuse a level left over from an earlier Play.
		GlobalVars.Instance.tmp = null;
		
		switch(btn){
		case GlobalEnums.enumBtnCommunity.Favor: 
				GlobalVars.Instance.currentLevel = parent.favorites[index];
				GlobalVars.Instance.playerAction = GlobalEnums.enumPlayerAction.Play;
			break;
		case GlobalEnums.enumBtnCommunity.Last: 

			// In the lite version, the Last and Popular lists only open the full-version dialog
			// and return before any level or scene is set.
			if(MyInApp.Instance.isLiteVersion()){
					SelectionManager.Instance.PanelDialog.haveToFullVersion(); 
					SelectionManager.Instance.PanelDialog.show(true, false);
					return;
			}
			GlobalVars.Instance.currentLevel = parent.lasts[index];
			GlobalVars.Instance.playerAction = GlobalEnums.enumPlayerAction.Play;
			break;
		
		case GlobalEnums.enumBtnCommunity.Popular: 

			if(MyInApp.Instance.isLiteVersion()){
					SelectionManager.Instance.PanelDialog.haveToFullVersion(); 
					SelectionManager.Instance.PanelDialog.show(true, false);
					return;
			}
			GlobalVars.Instance.currentLevel = parent.populars[index];
			GlobalVars.Instance.playerAction = GlobalEnums.enumPlayerAction.Play;
			break;
		case GlobalEnums.enumBtnCommunity.Admin:
				GlobalVars.Instance.currentLevel = parent.admin[index];
				GlobalVars.Instance.playerAction = GlobalEnums.enumPlayerAction.Admin;
			break;
		}
		
		// Favor, Last and Popular end in Play mode and Admin ends in Admin mode, which
		// SwitchButtonCenter and SwitchButtonRight read to pick their buttons.
		Application.LoadLevelAsync("SceneTestEditor");
	}
}
