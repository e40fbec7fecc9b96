/*
 * Refresh sets the title from GlobalVars.playerAction: Edit and Play each get their localized
 * title, and any other action leaves the title as it was.
 */
using UnityEngine;

public class PanelSelectLevel : MonoBehaviour {
	
	public UILabel title;
	
	//----------------
	//	Composants
	//----------------
	
	private GameObject grid ; 
	
	//----------------
	//	Initialisation
	//----------------
	
	void Awake()
	{
		// Takes the first UIGrid found among the children once, when the object awakes.
		grid = GetComponentInChildren<UIGrid>().gameObject;	
	}
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
	
	//----------------
	//	Methods
	//----------------
	
	public void Refresh()
	{
		if(GlobalVars.Instance.playerAction == GlobalEnums.enumPlayerAction.Edit)
			title.text = TextManager.GetText("Edit");
		else if(GlobalVars.Instance.playerAction == GlobalEnums.enumPlayerAction.Play)
			title.text = TextManager.GetText("Play My Own Levels");
	}  
}
