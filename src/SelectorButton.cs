/*
 * Handles every selection-scene button by its enum value. These include navigation between panels,
 * entry into the editor, and the two-step confirm flows for deleting a saved level or a favorite.
 * The confirm flows share PanelAreYouSure.toDelete: the first click stores the item, and Yes acts
 * on it and clears it.
 */
using UnityEngine;

public class SelectorButton : MonoBehaviour {

 


	public GlobalEnums.enumButton button;

	

	 
 

	void OnClick(){


		switch(button){

		case GlobalEnums.enumButton.Back: 
				SelectionManager.Instance.backClick();
				break;
			case GlobalEnums.enumButton.Selectionner:

				// The world index is read from the panelSelection two levels up, and the editor
				// scene is then loaded synchronously.
				GlobalVars.Instance.indexWorld = transform.parent.parent.GetComponent<panelSelection>().indexWorld;
				Application.LoadLevel("editeur");
				break;
			case GlobalEnums.enumButton.NewLevel:
			 
				GlobalVars.Instance.playerAction = GlobalEnums.enumPlayerAction.Edit;
				Camera.main.GetComponent<CameraSelection>().goToChooseIsland(false);
				break;
			case GlobalEnums.enumButton.LoadLevel: 
  				// Without any saved file, the no-file message on the PanelChoice two levels up is
  				// shown, and neither the action nor the camera changes.
  				if(PrefManager.Instance.haveFile()== true){
						GlobalVars.Instance.playerAction = GlobalEnums.enumPlayerAction.Edit;
  						GlobalVars.Instance.lastPanel = GlobalEnums.enumPanel.SelectLevel;
  						Camera.main.GetComponent<CameraSelection>().goToChooseLevelCreated(false); 
				}else{
							// NoFileScript.show ignores the call if the message is already showing
							// or tweening.
							transform.parent.parent.GetComponent<PanelChoice>().msgNoFile.GetComponent<NoFileScript>().show(true);
				}
				break;
			case GlobalEnums.enumButton.Community:

				SelectionManager.Instance.showPanelChoice(false); 
				SelectionManager.Instance.showPanelCommunity(true); 


				GlobalVars.Instance.lastPanel = GlobalEnums.enumPanel.Community;

					break;

			case GlobalEnums.enumButton.PlayMyLevel: 

						if(PrefManager.Instance.haveFile()== true){

		
							// Same flow as LoadLevel, but in Play mode, so ItemScript opens the
							// chosen level in the test scene instead of the editor.
							GlobalVars.Instance.playerAction = GlobalEnums.enumPlayerAction.Play;
  							GlobalVars.Instance.lastPanel = GlobalEnums.enumPanel.SelectLevel;
  							Camera.main.GetComponent<CameraSelection>().goToChooseLevelCreated(false); 
						}else{
							transform.parent.parent.GetComponent<PanelChoice>().msgNoFile.GetComponent<NoFileScript>().show(true);
						}
				
				break;

			case GlobalEnums.enumButton.DeleteLevel:
				SelectionManager.Instance.PanelAreYouSure.DelLevel();
				SelectionManager.Instance.PanelAreYouSure.show(true);

				// The delete button must be a direct child of an ItemScript entry, whose object is
				// kept until Yes or No.
				SelectionManager.Instance.PanelAreYouSure.toDelete = transform.parent.GetComponent<ItemScript>().gameObject;

					break;

			case GlobalEnums.enumButton.Sure_No_DelLevel:
				SelectionManager.Instance.PanelAreYouSure.show(false);
				SelectionManager.Instance.PanelAreYouSure.toDelete = null;
					break;

			case GlobalEnums.enumButton.Sure_Yes_DelLevel:
				// destroyMe deletes the saved file and the entry and asks the grid to relayout.
				SelectionManager.Instance.PanelAreYouSure.toDelete.GetComponent<ItemScript>().destroyMe();
				SelectionManager.Instance.PanelAreYouSure.toDelete = null;
				SelectionManager.Instance.PanelAreYouSure.show(false);
					break;

			//Community
			case GlobalEnums.enumButton.Del_fav:
				SelectionManager.Instance.PanelAreYouSure.DelFavorite();
				SelectionManager.Instance.PanelAreYouSure.show(true);
				
				SelectionManager.Instance.PanelAreYouSure.toDelete = transform.parent.GetComponent<ItemCommunity>().gameObject;
				break;

			case GlobalEnums.enumButton.Sure_Yes_DelFav:

				// Does nothing if no favorite was stored by Del_fav.
				if(SelectionManager.Instance.PanelAreYouSure.toDelete == null)
						return;

				// The entry's index in the favorites list tells PanelCommunity which item to
				// remove.
				SelectionManager.Instance.PanelCommunity.GetComponent<PanelCommunity>().DestroyItem(SelectionManager.Instance.PanelAreYouSure.toDelete.GetComponent<ItemCommunity>().index);
				SelectionManager.Instance.PanelAreYouSure.show(false);
				SelectionManager.Instance.PanelAreYouSure.toDelete = null;
				break;

			case GlobalEnums.enumButton.Sure_No_DelFav:
				SelectionManager.Instance.PanelAreYouSure.show(false);
				break;
		}

		
	}




}
