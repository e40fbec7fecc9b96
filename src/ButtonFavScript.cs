using UnityEngine;

/// <summary>
/// Removes the add-favourite button when there is no current level or it is already a favourite.
/// </summary>
public class ButtonFavScript : MonoBehaviour {

	public GameObject MsgfavAdd;

	// Use this for initialization
	void Start () {
 	 

		if(GlobalVars.Instance.currentLevel == null){
				Destroy(gameObject);
				return;
		}

		if(PrefManager.Instance.favoriteExist(GlobalVars.Instance.currentLevel.idLvl)){
			Destroy(gameObject);
		}

	}
		
	// Update is called once per frame
	void Update () {
	
	
	}
	

}
