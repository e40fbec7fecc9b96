/*
 * Holds the four direction textures. alphaBtn handles only haut and bas: the given one is set to
 * half alpha and its opposite to full, and any other value changes nothing. showDirectionBtn shows
 * or hides all four textures together.
 */
using UnityEngine;

public class PanelDirectionalTouch : MonoBehaviour {
	
	//----------------
	//	UI Component
	//----------------
	
	public UITexture haut;
	public UITexture bas;
	public UITexture droite;
	public UITexture gauche;
	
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
	
	public void alphaBtn(GlobalEnums.enumButtonDirection btn)
	{
		switch(btn)
		{
		case GlobalEnums.enumButtonDirection.haut :
			haut.color = new Color(1,1,1,0.5f);
			bas.color = new Color(1,1,1,1);
			break;
		case GlobalEnums.enumButtonDirection.bas :
			bas.color = new Color(1,1,1,0.5f);
			haut.color = new Color(1,1,1,1);
			break;
		}
	}
	
	/// <summary>
	/// Shows or hides all four textures as a group.
	/// </summary>
	public void showDirectionBtn(bool active)
	{
		haut.gameObject.SetActive(active);
		bas.gameObject.SetActive(active);
		droite.gameObject.SetActive(active);
		gauche.gameObject.SetActive(active);
	}
}
