/*
 * Sets the centre game button for the current level. In Admin mode it becomes a validate button.
 * If there is no level, or the level is already a favorite, the button's parent is hidden.
 * Otherwise it becomes an add-to-favorites button.
 */
using UnityEngine;

public class SwitchButtonCenter : MonoBehaviour {

	public Texture2D favorite;
	public Texture2D validate;

	// Use this for initialization
	void Start () {


		// Admin is checked first, so validate is set even when currentLevel is null.
		if(GlobalVars.Instance.playerAction == GlobalEnums.enumPlayerAction.Admin){
			GetComponent<UITexture>().mainTexture = validate;
			transform.parent.GetComponent<GameButtonGUI>().buttonType = GlobalEnums.enumGUIGameButton.Validate;
			return;
		}
		
		if(GlobalVars.Instance.currentLevel == null){
				 transform.parent.gameObject.SetActive(false);
				return;
		}
		if(PrefManager.Instance.favoriteExist(GlobalVars.Instance.currentLevel.idLvl)){
				transform.parent.gameObject.SetActive(false);
				return;
		}
	
		GetComponent<UITexture>().mainTexture = favorite;
		transform.parent.GetComponent<GameButtonGUI>().buttonType = GlobalEnums.enumGUIGameButton.AddFav;

	}
		
	// Update is called once per frame
	void Update () {
	
	
	}
	

}
