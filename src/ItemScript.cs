/*
 * Entry in the saved-level list. A click opens its level in the editor or the test scene,
 * depending on the current player action. destroyMe removes its file and the entry itself.
 */
using UnityEngine;

public class ItemScript : MonoBehaviour {

	public UILabel label1;
	public UITexture cross;
	LevelNfo _lvl;

	bool isPressed;
	float timePressed;
	bool crossEnabling;


	public LevelNfo lvl{
		get{ return _lvl;}
		set{ _lvl = value;}
		}

	// Use this for initialization
	void Start () {

	 

	}

	 

	void OnClick(){

		GlobalVars.Instance.currentLevel = lvl;

		// With any action other than Edit or Play, the click only sets currentLevel.
		if(GlobalVars.Instance.playerAction == GlobalEnums.enumPlayerAction.Edit)
			Application.LoadLevelAsync("editeur");
		else if(GlobalVars.Instance.playerAction == GlobalEnums.enumPlayerAction.Play){
			GlobalVars.Instance.tmp = lvl;
			Application.LoadLevelAsync("SceneTestEditor");
		}
	}
 
	public void destroyMe(){

		// The relayout is delayed, so it runs after this object is destroyed below.
		transform.parent.GetComponent<GenerateItem>().repositionMe();
		PrefManager.Instance.deleteFile(lvl.levelName);
		Destroy(gameObject);
	}

}
