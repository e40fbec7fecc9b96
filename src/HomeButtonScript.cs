/*
 * Makes a menu cube react when an object named "BBBody" hits it. The cube is switched to falling,
 * a push is queued for the next Update, and the action for its ButtonType runs, mostly as a
 * one-second coroutine that then loads a scene. A cube named WorldNext or WorldPrevious instead
 * removes its parent's LevelSelectionScript labels, sends FallDown to every level cube and arrow,
 * and asks the main camera to change world. After setDesactivateButton runs, CantFallDown is set,
 * so later hits on that cube start nothing.
 */
using UnityEngine;
using System.Collections;

public class HomeButtonScript : MonoBehaviour {

	public enum ButtonType {
		None,
		Play,
		MoreGames,
		Level,
		WorldPrevious,
		WorldNext,
		Resume,
		Home,
		GetFullVersionInLevelScene,
		LevelEditor
	}

	/// <summary>
	/// Contact position saved in OnCollisionEnter and read by the next Update.
	/// </summary>
	private Vector3 posForce;
	/// <summary>
	/// One-shot flag: Update clears it before pushing, so each accepted hit pushes only once.
	/// </summary>
	private bool ToAddForce=false;
	private bool CantFallDown=false;
	public ButtonType buttonType;

	public Material materialCubeGray;
	public Material materialStar0;
	public Material materialStar1;
	public Material materialStar2;
	public Material materialStar3;
	public GameObject VideoImage;
	public bool isVideoRewardButton;
	/// <summary>
	/// Stays 0 until setLevelNumber runs; a value of 1 sends the player to the cinematic instead of
	/// the game scene.
	/// </summary>
	private int LevelNum=0;

	private Vector3 startPosition;
	private Quaternion startRotation;

	// Use this for initialization
	void Start () {
		startPosition=transform.localPosition;
		startRotation=transform.localRotation;
	}
	
	// Update is called once per frame
	void Update () {
	
		// Applies the queued push of 3000 along world forward at the hitting object's position;
		// being off-centre, it can also spin the cube.
		if(ToAddForce) {
			ToAddForce=false;
			GetComponent<Rigidbody>().AddForceAtPosition(Vector3.forward*3000f,posForce);
		}
	}

	void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.name=="BBBody") {

			// Removing the collider stops that object from hitting a second button.
			Destroy(collision.gameObject.GetComponent<Collider>());

			// Arrow cubes are recognised by their GameObject name, not by buttonType.
			if(transform.name=="WorldNext" || transform.name=="WorldPrevious") {
				Destroy(transform.parent.gameObject.GetComponent<LevelSelectionScript>().ButtonHome.gameObject);
				Destroy(transform.parent.gameObject.GetComponent<LevelSelectionScript>().txtWorld.gameObject);
				Destroy(transform.parent.gameObject.GetComponent<LevelSelectionScript>().txtStarsCount.gameObject);
				Destroy(transform.parent.gameObject.GetComponent<LevelSelectionScript>().StarsCountImg.gameObject);
				if(transform.parent.gameObject.GetComponent<LevelSelectionScript>().txtWorldLocked!=null) {
					Destroy(transform.parent.gameObject.GetComponent<LevelSelectionScript>().txtWorldLocked.gameObject);
				}
				// The parent goes after 4 seconds, and its children, this arrow included, go with
				// it.
				Destroy(transform.parent.gameObject,4f);
				
				// DontRequireReceiver lets tagged objects without a FallDown handler be skipped
				// silently.
				GameObject[] levelButtonArray=GameObject.FindGameObjectsWithTag("CubeSelectLevel");
				foreach(GameObject button in levelButtonArray) {
					button.SendMessage("FallDown",SendMessageOptions.DontRequireReceiver);
				}
				
				GameObject[] haveToGetFullButtonArray=GameObject.FindGameObjectsWithTag("CubeGetFullVersion");
				foreach(GameObject button in haveToGetFullButtonArray) {
					button.SendMessage("FallDown",SendMessageOptions.DontRequireReceiver);
				}
				
				// Both arrows, this one included, also fall; either may be absent, hence the null
				// checks.
				if(transform.parent.FindChild("WorldNext")!=null) {
					transform.parent.FindChild("WorldNext").SendMessage("FallDown",SendMessageOptions.DontRequireReceiver);
				}
				if(transform.parent.FindChild("WorldPrevious")!=null) {
					transform.parent.FindChild("WorldPrevious").SendMessage("FallDown",SendMessageOptions.DontRequireReceiver);
				}
				
				if(transform.name=="WorldNext") {
					Camera.main.transform.SendMessage("WorldNext",SendMessageOptions.DontRequireReceiver);
				} else if(transform.name=="WorldPrevious") {
					Camera.main.transform.SendMessage("WorldPrevious",SendMessageOptions.DontRequireReceiver);
				}
			} else {

				if(!CantFallDown) {
					
					// Turning both colliders into triggers removes the contact response, so the
					// cube drops through instead of bouncing off.
					collision.gameObject.GetComponent<Collider>().isTrigger=true;

					GetComponent<Rigidbody>().useGravity=true;
					GetComponent<Collider>().isTrigger=true;
					
					posForce=collision.transform.position;
					ToAddForce=true;

					// Types not listed here, such as Home, only fall.
					switch(buttonType) {
					case ButtonType.Play:
						StartCoroutine(ButtonPlay());
						if(PluginScript.Instance!=null) {
							PluginScript.Instance.track("Home/Button/Play");
						}
						break;
					case ButtonType.LevelEditor:
						StartCoroutine(ButtonLevelEditor());
						if(PluginScript.Instance!=null) {
							PluginScript.Instance.track("Home/Button/LevelEditor");
						}
						break;
					case ButtonType.GetFullVersionInLevelScene:
						StartCoroutine(ButtonGetFullVersionInLevelScene());
						if(PluginScript.Instance!=null) {
							PluginScript.Instance.track("Home/Button/GetFullVersion");
						}
						break;
					case ButtonType.MoreGames:
							GameCenterManager.Instance.checkAchievement(GlobalEnums.enumAchievement.ClickedButton,2);
							if(PluginScript.Instance!=null) PluginScript.Instance.showMoreGames();
							StartCoroutine(ButtonMoreGames());
							
							if(PluginScript.Instance!=null) {
							PluginScript.Instance.track("Home/Button/MoreGames");
							}
						break;
					case ButtonType.Level:

						// The static flag lets only the first level tap start a load; later taps
						// still drop their cubes, because the fall was already set up above.
						if(LevelSelectionSceneScript.levelSelected) return;

						if(MusicPlayer.Instance!=null) {
							MusicPlayer.Instance.FadeOutMusic();
						}
						LevelSelectionSceneScript.levelSelected=true;
						// Level 1 always goes through Cinematic001 via SceneLoading; unlike
						// ButtonPlay, this branch sets only SceneToLoad.
						if(LevelNum==1) {
							GlobalVariable.Instance.SceneToLoad=GlobalVariable.enumSceneToLoad.Cinematic001;
							Application.LoadLevel("SceneLoading");		
						} else
						if(isVideoRewardButton) {

							// A video-reward level is handed to the ad manager with its number; if
							// no ad is ready, a notice is shown instead.
							if(UnityAdsManager.Instance.isUnityAdsReady()) {
								UnityAdsManager.Instance.showVideoToStartLevel(LevelNum);
							 } else {
								UnityAdsManager.Instance.showNoVideoAvailableUIRoot();
							}
						} else {
							// Both globals are written before SceneLoading is loaded.
							GlobalVariable.Instance.SceneToLoad=GlobalVariable.enumSceneToLoad.Game;
							GlobalVariable.Instance.LevelToLoad=LevelNum;
							Application.LoadLevel("SceneLoading");		
						}
						break;
					case ButtonType.None:
						break;
					case ButtonType.Resume:
						// Resume only hides the pause image; the cube still falls.
						GameManager.Instance.uiRootGUI.setPauseImage(false);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// After one second, a last level of 0 queues level 1 behind Cinematic001; otherwise the level
	/// selection scene loads.
	/// </summary>
	IEnumerator ButtonPlay() {
		yield return new WaitForSeconds(1);
		if(PrefsManager.Instance.getLastLevel()==0) {
			if(MusicPlayer.Instance!=null) {
				MusicPlayer.Instance.FadeOutMusic();
			}
			GlobalVariable.Instance.LevelToLoad=1;
			GlobalVariable.Instance.SceneToLoad=GlobalVariable.enumSceneToLoad.Cinematic001;
			Application.LoadLevel("SceneLoading");		
		} else {
			Application.LoadLevel("MenuSceneLevel");
		}
	}

	IEnumerator ButtonLevelEditor() {
		yield return new WaitForSeconds(1);
		Application.LoadLevelAsync("MondeSelection");
	}

	/// <summary>
	/// After one second, builds the payload as "Ask purchase - " plus the product name and calls
	/// restoreAtNextStart before the purchase dialog is shown.
	/// </summary>
	IEnumerator ButtonGetFullVersionInLevelScene() {
		yield return new WaitForSeconds(1);
		string developerPayload = "Ask purchase - ";

		Debug.Log("IN APP");

		PrefsManager.Instance.restoreAtNextStart();
		
		developerPayload+=MyInApp.androidInAppPurchaseName;
		PluginScript.Instance.showBuyFeature(MyInApp.androidInAppPurchaseName,"Bubble Blast Rescue",TextManager.GetText("Get full version packed with 300 Exclusive Levels"),developerPayload);
	}

	IEnumerator ButtonMoreGames() {
		yield return new WaitForSeconds(1);
		Application.LoadLevel("MenuScene");
	}

	/// <summary>
	/// Greys out a locked cube: removes both eyes, shows zero stars and the Lock renderer, and
	/// makes it kinematic. It expects children named BBEyeLeft, BBEyeRight, Lock and Stars.
	/// </summary>
	private void setDesactivateButton() {		
	    gameObject.GetComponent<Renderer>().material=materialCubeGray;
		Destroy(transform.FindChild("BBEyeLeft").gameObject);
		Destroy(transform.FindChild("BBEyeRight").gameObject);		
		setStar(0);
		transform.FindChild("Lock").gameObject.GetComponent<Renderer>().enabled=true;
		GetComponent<Rigidbody>().isKinematic=true;
		CantFallDown=true;
	}

	private void setVideoRewardButton() {
		VideoImage.SetActive(true);
		isVideoRewardButton=true;
	}

	/// <summary>
	/// Counts outside 0–3 leave the Stars material unchanged.
	/// </summary>
	private void setStar(int StarsCnt) {		
		switch(StarsCnt) {
		case(0):
			transform.FindChild("Stars").GetComponent<Renderer>().material=materialStar0;
			break;			
			case(1):
			transform.FindChild("Stars").GetComponent<Renderer>().material=materialStar1;
			break;			
		case(2):
			transform.FindChild("Stars").GetComponent<Renderer>().material=materialStar2;
			break;			
		case(3):
			transform.FindChild("Stars").GetComponent<Renderer>().material=materialStar3;
			break;			
		}
	}

	private void setLevelNumber(int levelNumber) {
		LevelNum=levelNumber;
	}

	/// <summary>
	/// Reached by name through SendMessage. It clears kinematic, so cubes locked by
	/// setDesactivateButton fall too. A forward push of 5000 plus a random upward force and two
	/// random torques within ±5000 make each cube tumble differently.
	/// </summary>
	private void FallDown() {
		GetComponent<Rigidbody>().useGravity=true;
		GetComponent<Rigidbody>().isKinematic=false;
		GetComponent<Collider>().isTrigger=true;

		GetComponent<Rigidbody>().AddForce(Vector3.forward*5000f);
		GetComponent<Rigidbody>().AddForceAtPosition(Vector3.up * Random.Range(-5000f,5000f),transform.position);
		GetComponent<Rigidbody>().AddTorque(Vector3.up * Random.Range(-5000f,5000f));
		GetComponent<Rigidbody>().AddTorque(Vector3.left * Random.Range(-5000f,5000f));
	}
}
