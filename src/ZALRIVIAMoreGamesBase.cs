/*
 * Lays out the more-games list for the screen orientation and closes it on Escape. After the list
 * data loads, it waits briefly and asks zalrivia's UI root to display the games.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Gestionnaire de liste de application à telecharger
/// </summary>
public class ZALRIVIAMoreGamesBase : MonoBehaviour
{
		public UIPanel PanelItems;
	public UIPanel PanelUI;

	public GameObject ScrollBarBackGround;
	public GameObject ScrollBarForeGround;

	public GameObject LoadingObj;

	void Update(){

		// Escape runs the same three close calls as the Close button.
		if(Input.GetKeyDown(KeyCode.Escape)){
			zalrivia.Instance.clean(true);
			zalrivia.Instance.closeZALRIVIAItem();
			zalrivia.Instance.broadcastCloseList();
			return ;
		}
	}
	
	public void ZALRIVIA_ResizeMeImFamous()
	{
	


		//////////////////////////////////////////////////////////Orientation système
			if(Screen.width > Screen.height)
		{

			PanelItems.transform.localPosition = new Vector3(0, 90, 0);
			// In landscape the clip window is 960 by 300 centred 100 below the panel, and the
			// scroll bar is 300 tall to match. Portrait uses 700 and 600.
			PanelItems.clipRange = new Vector4(0, -100, 960, 300);
			ScrollBarBackGround.transform.localScale = new Vector3(14, 300, 0);
			ScrollBarForeGround.transform.localScale = new Vector3(16, 302, 1);
		}
		else
		{
			PanelItems.transform.localPosition = new Vector3(0, 300, 0);
			PanelItems.clipRange = new Vector4(0, -300, 960, 700);
			ScrollBarBackGround.transform.localScale = new Vector3(14, 600, 0);
			ScrollBarForeGround.transform.localScale = new Vector3(16,602, 1);
		}
	}

	
	public void ZALRIVIA_JsonApiLoaded()
	{
		 
		StartCoroutine(reloadMe());
	}

	IEnumerator reloadMe(){
		// The short wait lets the list display run in a later frame than the load notice.
		yield return new WaitForSeconds(0.1f);
		zalrivia.Instance.uirootZalrivia.DisplayMoreGames();
	}
	

}
