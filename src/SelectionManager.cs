/*
 * Singleton for the level-selection scene. It shows or hides the four selection panels, records
 * which one is current, and maps Back, both the button and the Escape key, to the right step back
 * for that panel.
 */
using UnityEngine;

public class SelectionManager : MonoBehaviour {


	#region Singleton
	
	static SelectionManager instance;
	
	public static SelectionManager Instance
	{
		get{ return instance; }
			
	}
	#endregion

	public UIPanel PanelChoice;
	public UIPanel PanelSelectIsland;
	public UIPanel PanelSelectLevel;
	public UIPanel PanelCommunity;

	public PanelAreYouSure PanelAreYouSure;

	public PanelDialog PanelDialog;

	public GlobalEnums.enumPanel currentPanel;
	
	void Awake(){
	  	
		// Each Awake overwrites the instance, so the last SelectionManager to wake is the one
		// used.
		instance = this;

	}
	// Use this for initialization
	void Start () {
	
		currentPanel = GlobalEnums.enumPanel.choice;

	}
	
	// Update is called once per frame
	void Update () {

		
		if(Input.GetKeyUp(KeyCode.Escape)){
			backClick();
		}
	 
	}

	/// <summary>
	/// currentPanel changes only when a panel is shown. Hiding one leaves it unchanged, so callers
	/// hide the old panel and then show the new one.
	/// </summary>
	public void showPanelChoice(bool active){
		PanelChoice.gameObject.SetActive(active);
		if(active == true){
			// Only the choice and level panels are refreshed when shown.
			PanelChoice.GetComponent<PanelChoice>().Refresh();
			currentPanel = GlobalEnums.enumPanel.choice;
		}
	}

	public void showPanelSelectIsland(bool active){
		PanelSelectIsland.gameObject.SetActive(active);
		if(active == true){
			currentPanel = GlobalEnums.enumPanel.SelectIsland;
		}
	}

	public void showPanelSelectLevel(bool active){
		PanelSelectLevel.gameObject.SetActive(active);
		if(active == true){
				currentPanel = GlobalEnums.enumPanel.SelectLevel;
			PanelSelectLevel.GetComponent<PanelSelectLevel>().Refresh();
		}
	}

	public void showPanelCommunity(bool active){
		PanelCommunity.gameObject.SetActive(active);
		if(active == true){
			currentPanel = GlobalEnums.enumPanel.Community;
			
		}
	}

	public void backClick(){

		// lastPanel is cleared on every back step, so no remembered panel survives going back.
		GlobalVars.Instance.lastPanel = GlobalEnums.enumPanel.None;

		switch(currentPanel){
		// From the first panel, Back leaves for the menu scene. The island and level panels go
		// back through camera moves, and community swaps straight back to the choice panel.
		case GlobalEnums.enumPanel.choice: Application.LoadLevelAsync("MenuScene"); break;
		case GlobalEnums.enumPanel.SelectIsland: Camera.main.GetComponent<CameraSelection>().goToChooseIsland(true); break;
		case GlobalEnums.enumPanel.SelectLevel: Camera.main.GetComponent<CameraSelection>().goToChooseLevelCreated(true); break;
			
		case GlobalEnums.enumPanel.Community: showPanelCommunity(false); showPanelChoice(true); break;
		}

	}
}
