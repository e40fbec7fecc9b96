/*
 * Tab button of the community panel. A click highlights it, records the chosen list in the panel
 * and in GlobalVars, and loads that list.
 */
using UnityEngine;

public class communityBtn : MonoBehaviour {

	public GlobalEnums.enumBtnCommunity button;

	PanelCommunity parent;

	// Use this for initialization
	void Start () {


		// The PanelCommunity must be exactly two levels up.
		parent = transform.parent.parent.GetComponent<PanelCommunity>();
	}
	
	// Update is called once per frame
	void Update () {
	
	
	}


	void OnClick(){

		parent.resetBtnColor();
		// Colours are reset first, so only this tab keeps the highlight, RGB 0, 190, 255.
		GetComponentInChildren<UISprite>().color = new Color(0, 190f/255f, 1);

		parent.btnChoosen = button;


		GlobalVars.Instance.lastBtnCommunityClicked =  button;
 


		switch(button){
			case GlobalEnums.enumBtnCommunity.Popular: parent.loadPopular(); break;
			case GlobalEnums.enumBtnCommunity.Last: parent.loadLast(); break;
			case GlobalEnums.enumBtnCommunity.Favor: parent.loadFavorites(); break;
			case GlobalEnums.enumBtnCommunity.Admin: parent.loadAdmin(); break;
		}
	}
}
