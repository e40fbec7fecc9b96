/*
 * Runs one level of play from a single scene-wide instance: it loads the level, counts tagged
 * enemies and bubble blasts, steps the camera intro and pause animations, handles the Escape key
 * and turns the counts into a win or a loss. Start creates the pause controller and calls
 * StartGame, which rebuilds the GUI and then runs startLevelNow, whose end sets GameLoaded so that
 * Update starts working. Each frame Update first handles Escape, then advances whichever start or
 * pause animation is running, and only then checks the level result. LateUpdate recounts enemies
 * and caged bubble blasts while the level is ready and unfinished, and these counts feed both the
 * GUI stars and Update's win and loss checks. A win or a loss starts a coroutine that shows a
 * result object, which Escape later finds by name to move on or to retry.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Profiling;

using GlobalEnums;

public class GameManager : MonoBehaviour {
	public bool isBuildingMode;
	public bool testEditor;
	public BaseMonde baseMonde;
	public enumWorldDayCycle worldDayCycleType;
	public enumWorldType worldtype;
	public GameObject prefabUIRootGui;
	public GameObject prefabUITuto;
	public bool tutoIsRunning;
	[HideInInspector]
	public UIRootGUI uiRootGUI;
	public bool gameReady;
	public bool gameFinished;
	public bool isJiggling;
	/// <summary>
	/// Set false at each level start; the pause logic in switchPause, UpdatePauseAnimation and
	/// OnApplicationPause reads and writes paused instead.
	/// </summary>
	public bool isPaused;
	/// <summary>
	/// True once the pause object has been shown (PauseRunning step) and false again after the
	/// unpause animation ends (UnPauseRunning step); switchPause uses it to choose between pausing
	/// and unpausing.
	/// </summary>
	public bool paused;
	/// <summary>
	/// Only ever lowered in Update, so that it follows enemyLeft when enemies die but never rises
	/// with it.
	/// </summary>
	public int lastCountEnemyLeft;
	/// <summary>
	/// Set by the first GameManager to wake; any later one destroys itself in Awake, so Instance
	/// keeps pointing at the first.
	/// </summary>
	private static GameManager instance = null;
	public static GameManager Instance {
		get {
			return instance;
		}
	}
	/// <summary>
	/// Counted from BoxCage objects when the level starts, then from BubbleBlastInCage objects in
	/// LateUpdate and GoodJobWaitThread; refreshGUI shows 0, 1 or 2 of them and treats any higher
	/// count as three.
	/// </summary>
	public int bubbleBlastLeft = 3;
	public int enemyLeft = 4;
	public int enemyAtStart = 0;
	/// <summary>
	/// True until startLevelNow ends; while it is true, Update stops before the ambiance sound and
	/// the win and loss checks.
	/// </summary>
	public bool SceneBuildOrRebuild = true;
	/// <summary>
	/// Camera pose saved at level start and again when the intro ends; the win and game-over
	/// coroutines put the camera back there.
	/// </summary>
	public Vector3 cam1InitPos;
	public Vector3 camInitAngles;
	public int BubbleBlastSentCounter = 0;
	public int BubbleFireInWaterCounter = 0;
	public int BubbleFireOnGroundCounter = 0;
	public int BubbleFireOnPalmTreeCounter = 0;
	public int ExplodedBombCounter = 0;
	public Camera mainCamera;
	public AnimationClip CameraStartAnim;
	public AnimationClip CameraStartRewind;
	public AnimationClip CameraStartRotation2;
	public GameObject AnimPauseControler;
	public WelnoVan.PauseController pauseControler;
	public bool dontSendBubble = false;
	/// <summary>
	/// Half-width of the random vertical shake that Update applies to the camera; zero means no
	/// shake.
	/// </summary>
	private float jiggleAmt = 0;
	public int retryCount = 0;
	/// <summary>
	/// Ambiance timer: the first ambiance sound plays after 15 seconds, then each following one
	/// after a random 10 to 20 seconds.
	/// </summary>
	float timeAmbiance = 0f;
	float nextTimeAmbiance = 15f;
	[HideInInspector]
	public bool pauseAnimationRunning;
	private bool startAnimationRunning;
	/// <summary>
	/// Degrees still to turn in the intro orbit and the speed in degrees per second; Step1 resets
	/// them to 360 and 180, so the orbit lasts two seconds.
	/// </summary>
	private float rotationleft = 360;
	private float rotationspeed = 100;
	[HideInInspector]
	public enumAnimationStartStep animationStartStep;
	[HideInInspector]
	public enumAnimationPauseStep animationPauseStep;
	/// <summary>
	/// Camera position saved when a shake starts; a zero vector marks that no shake is running, and
	/// jiggleCam2 writes it back and clears it.
	/// </summary>
	private Vector3 posBeforeJiggle = new Vector3(0f, 0f, 0f);
	public BBWorld bbWorldScene;
    public GameObject pauseGameObject;
	/// <summary>
	/// Snapshot of the scene items taken once in Start; every StartGame in building mode rebuilds
	/// the scene from this same list.
	/// </summary>
	private List<SaveStructure.GameItems> buildingItems;
	/// <summary>
	/// Keeps Update idle from Start until startLevelNow has finished loading the level.
	/// </summary>
	private bool GameLoaded = false;

	
	void Awake() {
		if (instance != null && instance != this) {
			// A second instance removes both its component and its object and returns before it
			// can replace instance.
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}

		instance = this;

	}

	void Start () {
		GameLoaded = false;
		if (isBuildingMode) {
			// Makes this object a root of the scene before the building items are read.
			this.transform.parent = null;
			buildingItems = baseMonde.getItemFromScene();
		}
		bbWorldScene = null;
		// The pause controller is created as a child of this object, named so that it can be told
		// apart, and reset before StartGame uses it.
		GameObject tmpGO = Instantiate (AnimPauseControler);
		tmpGO.name="PauseControler";
		tmpGO.transform.parent = this.transform;
		pauseControler = tmpGO.GetComponent<WelnoVan.PauseController>();
		pauseControler.ResetMe();
		if (GlobalVariable.isDebug) {
			Debug.Log ("GameManager : Start()");
		}
		StartGame();
		if (GlobalVariable.isDebug) {
			Debug.Log ("cloudLevels : " + iCloudManager.Instance.getLevelsCloudString());
		}
	}
		

	/// <summary>
	/// Starts or restarts a level with normal time, a fresh GUI and cleared counters; in building
	/// mode it first rebuilds the scene from buildingItems and swaps in a new pause controller. It
	/// is called from Start, from ForceLoadLevel and from Escape on the win screen in building
	/// mode.
	/// </summary>
	public void StartGame() {
		Time.timeScale = 1;
		gameReady = false;
		bbWorldScene = null;
		pauseAnimationRunning = false;
		if(isBuildingMode) {
			baseMonde.forceBuildingScene(buildingItems);
			if(pauseControler!=null) {
				// activatePause is cleared before the old controller is destroyed, as the existing
				// note asks, so it is not left paused.
				pauseControler.activatePause = false; //unpause before destry the pauseControler script !
				Destroy(pauseControler.gameObject);
			}
			GameObject tmpGO = Instantiate (AnimPauseControler);
			tmpGO.name="PauseControler";
			tmpGO.transform.parent = this.transform;
			pauseControler = tmpGO.GetComponent<WelnoVan.PauseController>();
			pauseControler.ResetMe();
		}

		if (GlobalVariable.isDebug) {
			Debug.Log("GameManager : StartGame()");
		}
		
		if(uiRootGUI != null) {
			// DestroyImmediate, not Destroy, so that refreshGUI below already sees uiRootGUI as
			// null (Unity's equality for destroyed objects) and instantiates a new GUI in this
			// same frame.
			DestroyImmediate(uiRootGUI.gameObject);
		}
		BubbleBlastSentCounter = 0;
		refreshGUI();
		displayGameUI();

		// -1 means no level chosen and falls back to level 1; building mode sets it to -1 at the
		// end of each start, so every restart there passes through this default.
		if (GlobalVariable.Instance.LevelToLoad == -1) {
			GlobalVariable.Instance.LevelToLoad = 1;
		}

		useGUILayout = false;

		if (isBuildingMode) {
			// In building mode the level start waits at least one frame after forceBuildingScene;
			// otherwise it runs at once.
			StartCoroutine(startLevelNowWithDelay());
		}
		else {
			startLevelNow();
		}
	}

	IEnumerator startLevelNowWithDelay () {
		yield return new WaitForSeconds(0.01f);
		startLevelNow();
	}

	/// <summary>
	/// Loads the level from one of three sources: the world list entry for LevelToLoad, the
	/// editor's level text (currentLevel for Play or Admin, tmp for any other action), or, in
	/// building mode, the scene that is already built. It then counts the level, clears old result
	/// screens and sets the flags that let Update run.
	/// </summary>
	void startLevelNow () {
		if(!isBuildingMode) {
			if (!testEditor) {
				// LevelToLoad is 1-based, so level 1 reads WorldList[0].
				baseMonde.LoadXMLLevel(GlobalVariable.Instance.WorldList[GlobalVariable.Instance.LevelToLoad-1].name);
			}
			else {
				if(GlobalVars.Instance.playerAction==GlobalEnums.enumPlayerAction.Play || GlobalVars.Instance.playerAction==GlobalEnums.enumPlayerAction.Admin) {
					SaveManager.Instance.textToLevel(GlobalVars.Instance.currentLevel.leveltxt, false);
				}
				else {
					SaveManager.Instance.textToLevel(GlobalVars.Instance.tmp.leveltxt, false);
				}
				loadBBBads();
			}
		}
		else
		{
			Instance.loadBBBads();
			GlobalVariable.Instance.LevelToLoad=-1;
		}

		uiRootGUI.setTxtLevel();
		checkFogActivation();
		if(!testEditor) {
			uiRootGUI.setPauseImage(false);
			uiRootGUI.setSoundImage(true);
		}

		
		// Result screens from a previous try are found by name and removed, so Escape in Update
		// does not treat the new level as finished.
		if (GameObject.Find("GoodJobGameObject") != null) {
			Destroy(GameObject.Find("GoodJobGameObject"));
		}
		
		if (GameObject.Find("GameOverGameObject") != null) {
			Destroy(GameObject.Find("GameOverGameObject"));
		}
		
		
		saveCamPosition(mainCamera);
		
		// The counts are taken after loading; enemyAtStart is kept for the enemies-died statistic
		// when the level is won.
		enemyLeft = GameObject.FindGameObjectsWithTag("BBEnemyBody").Length;
		enemyAtStart = enemyLeft;
		bubbleBlastLeft = GameObject.FindGameObjectsWithTag("BoxCage").Length;
		
		gameFinished = false;
		isPaused = false;

		if(PluginScript.Instance!=null) {
			PluginScript.Instance.hidePub();
		}
		
		refreshGUI();
		
		
		if(PluginScript.Instance!=null) {
			PluginScript.Instance.track("LoadLevel/" + Common.int2String0000(GlobalVariable.Instance.LevelToLoad));
		}
		
		if (!testEditor) {
			// On levels 1 and 2, outside the editor and building mode, each enemy gets a Target
			// child that points back at it.
			if(GlobalVariable.Instance.LevelToLoad<3 && !isBuildingMode) {
				
				GameObject[] theEnemies = GameObject.FindGameObjectsWithTag("BBEnemyBody");
				
				foreach (GameObject myEnnemy in theEnemies) {
					GameObject myTarget = Instantiate(baseMonde.target);
					myTarget.GetComponent<TargetScript>().BB = myEnnemy;
					myTarget.name = "Target";
					myTarget.transform.parent = myEnnemy.transform;
				}
			}
		}
		
		// Clearing these flags and then setting GameLoaded last lets Update begin its checks from
		// the next frame.
		SceneBuildOrRebuild = false;
		paused = false;


		if (MusicPlayer.Instance != null) {
			if(GlobalVariable.isDebug) {
				Debug.Log ("CameraScript Start Music Stop");
			}
			MusicPlayer.Instance.Stop ();
		}

		if (!GlobalVariable.Instance.AutoScreenShot && !GlobalVariable.Instance.SaveLevelsInRessources) {
			if(GlobalVariable.isDebug) {
				Debug.Log ("CameraScript Start Music Play Intro");
			}
			GlobalVariable.playSound(GlobalVariable.enumSounds.levelIntro);
		}
		GameLoaded = true;
	}


	/// <summary>
	/// Starts the camera intro: the camera's Animation is replaced by an empty one, so Step1 finds
	/// no clip and plays CameraStartAnim once.
	/// </summary>
	public void setCamAnim() {
		startAnimationRunning = true;
		mainCamera.GetComponent<CameraScript>().StartNow();
		
		// Removed at once rather than at the end of the frame, so GetComponent in Step1 finds the
		// new component and not the old one.
		DestroyImmediate(mainCamera.gameObject.GetComponent(typeof(Animation)));
		Animation anim = (Animation)mainCamera.gameObject.AddComponent(typeof(Animation));
		
		animationStartStep = enumAnimationStartStep.Step1;
	}

	/// <summary>
	/// Intro state machine, advanced one step per frame from Update while startAnimationRunning is
	/// true: play the start clip, orbit 360 degrees, back away until the Repere object is on
	/// screen, then hand control to the player.
	/// </summary>
	private void UpdateStartAnimation() {
		switch(animationStartStep) {
		case enumAnimationStartStep.Step1:
			// A null clip is the signal to start the clip; once the clip is set, later frames only
			// wait for it to stop playing.
			if(mainCamera.gameObject.GetComponent<Animation>().clip == null)
			{
				hideGameGUIButtons();
				mainCamera.gameObject.GetComponent<Animation>().clip = CameraStartAnim;			
				mainCamera.gameObject.GetComponent<Animation>().AddClip(CameraStartAnim, "CameraStartAnim");
				mainCamera.gameObject.GetComponent<Animation>().Play("CameraStartAnim");
			}

            if (!mainCamera.gameObject.GetComponent<Animation>().isPlaying)
            {
                DestroyImmediate(mainCamera.gameObject.GetComponent(typeof(Animation)));
                Animation anim = (Animation)mainCamera.gameObject.AddComponent(typeof(Animation));
                anim.clip = null;

                animationStartStep = enumAnimationStartStep.Step2;
                rotationleft = 360;
                rotationspeed = rotationleft / 2.0f;
            }
			break;
			
		case enumAnimationStartStep.Step2:
			// At 60 frames per second deltaTime is about 0.0167, so each frame turns about 3
			// degrees; the last frame turns only what is left, so the total is exactly 360.
			float tmpTurn = rotationspeed * Time.deltaTime;
			if(rotationleft>tmpTurn) {
				rotationleft -= tmpTurn;
			}
			else {
				tmpTurn = rotationleft;
				rotationleft = 0;
				animationStartStep = enumAnimationStartStep.Step3;
			}
			
			// The camera orbits the SolCube position about the world up axis.
			mainCamera.transform.RotateAround(GameObject.Find("SolCube").transform.position, Vector3.up, tmpTurn);
			break;
			
		case enumAnimationStartStep.Step3:
			// Moves the camera back along its own forward axis at 10 units per second until
			// Repere's screen x is no larger than the screen width, then saves that pose as the
			// initial camera position.
			GameObject repere = GameObject.Find("Repere");
			Vector3 repereScreenPos = mainCamera.WorldToScreenPoint(repere.transform.position);
			
			if(repereScreenPos.x > Screen.width) {
				mainCamera.transform.Translate(-Vector3.forward * 10 * Time.deltaTime);
				repereScreenPos = mainCamera.WorldToScreenPoint(repere.transform.position);
			}
			else {
				saveCamPosition(mainCamera);
				animationStartStep = enumAnimationStartStep.Step4;
				gameReady = true;
			}
			break;
			
			
		case enumAnimationStartStep.Step4:
			// Step4 runs once: it unpauses, sets the swipe, starts the tutorial where needed,
			// shows the buttons and removes the skip button.
			pauseControler.activatePause = false; // un- pause game

			startAnimationRunning = false;
			if(bbWorldScene!=null) {
				bbWorldScene.showSwipe();
			}
			// The swipe is shown and then removed again except on levels 2 and 3: level 1 removes
			// it, levels 2 and 3 keep it, level 4 and above remove it.
			if(GlobalVariable.Instance.LevelToLoad<2 || GlobalVariable.Instance.LevelToLoad>3) {
				if(bbWorldScene!=null) {
					bbWorldScene.killSwipe();
				}
			}
			if(testEditor) {
				bbWorldScene.hideSwipe();
			}
			if(!testEditor && !isBuildingMode) {
				// Levels 1 and 2 start the tutorial, outside the editor test and building mode.
				if(GlobalVariable.Instance.LevelToLoad<3) {
					Instance.tutoIsRunning = true;
					Instance.displayTuto();
				}
			}
			
			gameReady = true;
			
			displayGameGUIButtons();
			
			Time.timeScale = 1;
			
			Destroy(uiRootGUI.gameSkipLevelIntroButton);
			break;
		}
	}
	
	/// <summary>
	/// Pause state machine, advanced from Update while pauseAnimationRunning is true. Pausing plays
	/// the rewind clip, then shows the pause object and rests in Paused; unpausing plays the start
	/// clip, then releases the pause controller and rests in None. PauseNow and UnPauseNow set the
	/// first step.
	/// </summary>
	private void UpdatePauseAnimation() {
		switch(animationPauseStep) {
		case enumAnimationPauseStep.PauseStart:
			if(mainCamera.gameObject.GetComponent<Animation>().clip == null)
			{
				// Setting clip only makes it non-null so this block runs once; the clip actually
				// played is the one added under the rewind name.
				mainCamera.gameObject.GetComponent<Animation>().clip = CameraStartAnim;			
				mainCamera.gameObject.GetComponent<Animation>().AddClip(CameraStartRewind, "CameraStartAnimRewind");
				mainCamera.gameObject.GetComponent<Animation>().Play("CameraStartAnimRewind");
			}

			if(!mainCamera.gameObject.GetComponent<Animation>().isPlaying)
			{
				mainCamera.gameObject.GetComponent<Animation>().clip = null;
				animationPauseStep = enumAnimationPauseStep.PauseRunning;
			}
			break;
			
		case enumAnimationPauseStep.PauseRunning:
            // Any earlier pause object is destroyed at once before the new one is placed.
            killPausePrefab(0);
            pauseGameObject = Instantiate(baseMonde.GamePausePrefab, mainCamera.transform.position, mainCamera.transform.localRotation) as GameObject;
            pauseGameObject.name = "GamePause";
            // The pause object is created at the camera and moved 20 units by Translate along the
            // camera's forward vector.
            pauseGameObject.transform.Translate(mainCamera.transform.forward * 20f);

            animationPauseStep = enumAnimationPauseStep.Paused;
			paused = true;
			break;
			
		case enumAnimationPauseStep.UnPauseStart:
			if(mainCamera.gameObject.GetComponent<Animation>().clip == null)
			{
				mainCamera.gameObject.GetComponent<Animation>().clip = CameraStartAnim;			
				mainCamera.gameObject.GetComponent<Animation>().AddClip(CameraStartAnim, "CameraStartAnim");
				mainCamera.gameObject.GetComponent<Animation>().Play("CameraStartAnim");
			}
			if(!mainCamera.gameObject.GetComponent<Animation>().isPlaying)
			{
				mainCamera.gameObject.GetComponent<Animation>().clip = null;
				animationPauseStep = enumAnimationPauseStep.UnPauseRunning;
			}
			break;
		
		case enumAnimationPauseStep.UnPauseRunning:
			pauseControler.activatePause = false; // un- pause game
			// None and Paused are the only two resting states in which switchPause accepts a new
			// toggle.
			animationPauseStep = enumAnimationPauseStep.None;
			pauseAnimationRunning = false;
			paused = false;

			break;
		}
	}

	
	/// <summary>
	/// Hides the ad through PluginScript and sets the flag that Update checks before handling
	/// Escape.
	/// </summary>
	void ZALRIVIAListOpen() {
		PluginScript.Instance.hidePub();
		zalriviaIsOpen = true;
	}
	
	void ZALRIVIAListClose() {
		zalriviaIsOpen = false;
	}

	public bool zalriviaIsOpen = false;

	/// <summary>
	/// The order of the checks matters: nothing runs before the level has loaded, an Escape press
	/// handles its case and returns, a running animation takes the whole frame, and only after
	/// those come the ambiance sound, the win and loss checks and the camera shake.
	/// </summary>
	void Update () {
		if (!GameLoaded) {
			return;
		}
		if(Input.GetKeyDown(KeyCode.Escape)) {

			// While the zalrivia list is open, Escape is ignored, so it cannot pause or leave the
			// level under that overlay.
			if(zalriviaIsOpen) {
				return;
			}

	        if (tutoIsRunning)
	        {
	            // While the tutorial runs, Escape moves it on to its next step and does nothing
	            // else.
	            TutorialManager.Instance.nextTuto();
	            return;
	        }
			
			// Escape on the win screen moves on to the next level or the level selector. Control
			// then falls through to the checks below in the same frame; loading the next level
			// resets gameFinished at once, so the pause switch below is skipped for a finished level.
			bool levelFinished = gameFinished;
			if(gameFinished && GameObject.Find("GoodJobGameObject") != null) {
				if(!Instance.isBuildingMode) {
					// With 20 levels per world, level 20 gives (19 % 20) + 1 = 20, which is the
					// last level, so the level selector scene is loaded; level 21 gives (20 % 20)
					// + 1 = 1 and goes on to level 22.
					if((GlobalVariable.Instance.LevelToLoad-1)%GlobalVariable.Instance.LevelPerWorld(false)+1==GlobalVariable.Instance.LevelPerWorld(false)) { // sur le dernier niveau d'un monde !
						GlobalVariable.Instance.SceneToLoad = GlobalVariable.enumSceneToLoad.LevelSelector;
						Application.LoadLevel("SceneLoading");
					}
					else {
						// StartGame reads the level from GlobalVariable.Instance.LevelToLoad, so
						// it is raised before ForceLoadLevel is called.
						GlobalVariable.Instance.LevelToLoad=GlobalVariable.Instance.LevelToLoad + 1;
						Instance.ForceLoadLevel(GlobalVariable.Instance.LevelToLoad);
					}
					Instance.retryCount = 0;
					// Sets dontSendBubble, which reSendBubbles clears again after one second.
					Instance.dontSendBubbles1sec();
				}
				else {
					Instance.StartGame();
				}
			}
			
			if(gameFinished && GameObject.Find("GameOverGameObject") != null) {
				// Escape on the game-over screen retries the same level; the retry count is read
				// later by the level-retry achievement on a win.
				Instance.retryCount++;
				Instance.ReloadLevel();
				Instance.dontSendBubbles1sec();
			}

			// In the editor test, Escape always leaves the level: to the editor scene when
			// editing, otherwise to the world selection scene.
			if(testEditor) {
				if(GlobalVars.Instance.playerAction==GlobalEnums.enumPlayerAction.Edit) {
					Application.LoadLevelAsync("editeur");
				}
				else {
					Application.LoadLevelAsync("MondeSelection");
				}
			}
			else if(!levelFinished) {
				switchPause();
			}
			return;
		}

		if(startAnimationRunning) {
			UpdateStartAnimation();
			return;
		}
		
		if(pauseAnimationRunning) {
			UpdatePauseAnimation();
			return;
		}
		
		if(SceneBuildOrRebuild) {
			return;
		}
		
		if(lastCountEnemyLeft > enemyLeft) {
			lastCountEnemyLeft = enemyLeft;
		}
		
        timeAmbiance += Time.deltaTime;
        if (timeAmbiance > nextTimeAmbiance)
        {
           playSound(GlobalVariable.enumSounds.ambiance);
            timeAmbiance = 0;
            nextTimeAmbiance = UnityEngine.Random.Range(10f, 20f);
        }
        
		// Zero enemies is a win and no bubble blasts left with enemies remaining is a loss;
		// gameFinished is set first in both cases, so each branch runs only once per level.
		if(enemyLeft==0 && gameFinished==false) {
			gameFinished = true;
			int cnt=0;
			GameObject[] boxCages = GameObject.FindGameObjectsWithTag("BoxCage");
			foreach (GameObject boxCage in boxCages) {
				cnt++;
				// Every remaining cage is told to explode, and their number sets how many cheers
				// playYoupis plays.
				boxCage.SendMessage("ExploseMeNow", SendMessageOptions.DontRequireReceiver);
			}
			playYoupis(cnt);
			if(bbWorldScene!=null) {
				bbWorldScene.killSwipe();
			}
			
			GoodJobWait();
			
			refreshGUI();
			hideGameUI();
		}
		else if(enemyLeft>0 && bubbleBlastLeft==0 && gameFinished==false) {
			gameFinished = true;
			if(bbWorldScene!=null) {
				bbWorldScene.killSwipe();
			}
			GameOverWait();
			
			// On a loss the sent-bubble statistic is added here; on a win GoodJobWaitThread adds
			// it, outside building mode only.
			Common.addSentBubbleBlast(BubbleBlastSentCounter);
			
			hideGameUI();
		}
		
		
		if(jiggleAmt > 0) {
			// The offset is uniform between -jiggleAmt and +jiggleAmt: with jiggleAmt 0.2 and a
			// random value of 0.75 it is 0.75 * 0.4 - 0.2 = 0.1. It is added to the current
			// position, so offsets add up until jiggleCam2 restores the saved position.
			float range = UnityEngine.Random.value * jiggleAmt * 2 - jiggleAmt;
			Vector3 thePos = mainCamera.transform.position;
			thePos.y += range;
			mainCamera.transform.position = thePos;
		}
	}

	/// <summary>
	/// Runs after every Update, so it counts the objects left by this frame's updates; the GUI is
	/// refreshed only when a count changed. gameReady is set by the intro animation, so nothing is
	/// counted before then.
	/// </summary>
	void LateUpdate () {
		if(gameFinished == false && gameReady) {
			int tmpEnemyLeft = enemyLeft;
			int tmpBubbleBlastLeft = bubbleBlastLeft;

			enemyLeft = GameObject.FindGameObjectsWithTag("BBEnemyBody").Length;
			bubbleBlastLeft = GameObject.FindGameObjectsWithTag("BubbleBlastInCage").Length;

			if(tmpEnemyLeft != enemyLeft || tmpBubbleBlastLeft != bubbleBlastLeft) {
				refreshGUI();
			}
		}
		
		
	}

	/// <summary>
	/// The pause controller is activated at once, while the camera animation and the pause object
	/// follow over the next frames in UpdatePauseAnimation.
	/// </summary>
	public void PauseNow() {
		pauseAnimationRunning = true;
		animationPauseStep = enumAnimationPauseStep.PauseStart;
		pauseControler.activatePause = true; // pause game
	}
	
	/// <summary>
	/// The pause object is destroyed after two seconds while the unpause clip plays; the pause
	/// controller is released only at the UnPauseRunning step.
	/// </summary>
	public void UnPauseNow() {
		pauseAnimationRunning = true;
		animationPauseStep = enumAnimationPauseStep.UnPauseStart;
        Instance.killPausePrefab(2);
    }

	/// <summary>
	/// Each call starts its own one-second coroutine, so with calls that overlap, the first to
	/// finish clears the flag.
	/// </summary>
	public void dontSendBubbles1sec() {
		dontSendBubble = true;
		StartCoroutine(reSendBubbles());
	}

	IEnumerator reSendBubbles() {
		yield return new WaitForSeconds(1f);
		dontSendBubble = false;
	}

	/// <summary>
	/// Destroys every active root object except those tagged ADS or named in the list below,
	/// creates a new pause controller that starts paused, and restarts through StartGame, which
	/// loads the level held in GlobalVariable.Instance.LevelToLoad.
	/// </summary>
	public void ForceLoadLevel(int LevelNumber) {
		foreach(GameObject go in FindObjectsOfType(typeof(GameObject))) {
			// Only root objects are destroyed; their children go with them.
			if(go != null && go.tag != "ADS" && go.active == true && go.transform.parent == null) {
				if(go.name != "WorldLoader" && go.name != "zalriviaManager" && go.name != "Plugin" && go.name != "UnityAdsManager" && go.name != "NGUIButtonAppOfTheDayAndroid" && go.name != "AndroidEventHandler") {
					DestroyImmediate(go);
				}
			}
		}

		Destroy(pauseControler.gameObject);
		GameObject tmpGO = Instantiate (AnimPauseControler);
		tmpGO.name="PauseControler";
		tmpGO.transform.parent = this.transform;
		pauseControler = tmpGO.GetComponent<WelnoVan.PauseController>();
		pauseControler.ResetMe();
		// The new controller stays paused until start animation Step4 or the unpause animation
		// sets activatePause back to false.
		pauseControler.activatePause = true;
		
		StartGame();
	}
	
	public void ReloadLevel() {
		ForceLoadLevel(GlobalVariable.Instance.LevelToLoad);
	}
	
	public void checkFogActivation() {
		if (worldDayCycleType == enumWorldDayCycle.Night) {
			RenderSettings.fog = false;
		}
		else {
			RenderSettings.fog = false;
		}
	}
	
	/// <summary>
	/// Counts bubble blasts sent in this level; StartGame resets the counter and the loss branch in
	/// Update or GoodJobWaitThread reports it.
	/// </summary>
	public void sentBubbleBlast() {
		BubbleBlastSentCounter++;
	}
	
	/// <summary>
	/// Marks the tutorial as running, which makes Update pass Escape to the tutorial, and creates
	/// its UI.
	/// </summary>
	public void displayTuto() {
		tutoIsRunning = true;
		Instantiate(prefabUITuto);
	}
	
	public void TutorialEnded() {
		StartCoroutine(TutorialEndedThread());
	}
	
	/// <summary>
	/// tutoIsRunning is cleared only half a second after the tutorial ends, so Escape keeps going
	/// to the tutorial during that time.
	/// </summary>
	IEnumerator TutorialEndedThread() {
		
		
		yield return new WaitForSeconds(0.5f);
		tutoIsRunning = false;
	}
	
	/// <summary>
	/// Flips the stored sound setting, then updates the button image, the saved preference and the
	/// audio mute from the new value.
	/// </summary>
	public void switchSound() {
		GlobalVariable.Instance.SoundIsOn = !GlobalVariable.Instance.SoundIsOn;
		uiRootGUI.setSoundImage(GlobalVariable.Instance.SoundIsOn);
		PrefsManager.Instance.setSoundIsOn(GlobalVariable.Instance.SoundIsOn);
		AudioScript.Instance.AudioMute(GlobalVariable.Instance.SoundIsOn);
	}

    public void playSound(GlobalVariable.enumSounds soundName)
    {
        GlobalVariable.playSound(soundName);
    }

    public void playYoupis(int cnt)
    {
        StartCoroutine(playYoupisThread(cnt));
    }

   /// <summary>
   /// Plays one cheer per exploded cage, 0.5 seconds apart, up to three, then the good-job sound: 1
   /// cage gives one cheer and good job after 0.5 seconds, 3 or more give three cheers and good job
   /// after 1.5 seconds, and 0 plays nothing.
   /// </summary>
   IEnumerator playYoupisThread(int cnt)
    {
        if(cnt>0)
        {
            GlobalVariable.playSound(GlobalVariable.enumSounds.youpiSound);
            yield return new WaitForSeconds(0.5f);
            if (cnt > 1)
            {
                GlobalVariable.playSound(GlobalVariable.enumSounds.youpiSound);
                yield return new WaitForSeconds(0.5f);
                if (cnt > 2)
                {
                    GlobalVariable.playSound(GlobalVariable.enumSounds.youpiSound);
                    yield return new WaitForSeconds(0.5f);
                    playSound(GlobalVariable.enumSounds.goodjob);
                    yield return 0;
                }
                else
                {
                    playSound(GlobalVariable.enumSounds.goodjob);
                }
            }
            else
            {
                playSound(GlobalVariable.enumSounds.goodjob);
            }
        }
    }

	/// <summary>
	/// Toggles pause only while the level is unfinished and no pause animation is half done, that
	/// is in the None or Paused step; presses during an animation are dropped.
	/// </summary>
	public void switchPause() {
		if(gameFinished == true) {
			return;
		}
		
		if (animationPauseStep == enumAnimationPauseStep.None || animationPauseStep == enumAnimationPauseStep.Paused)
		{
			if(paused) {
                uiRootGUI.gamePauseButton.setPauseImage(false);
				UnPauseNow();
			}
			else {
                uiRootGUI.gamePauseButton.setPauseImage(true);
				PauseNow();
			}
		}
	}
	
    /// <summary>
    /// A delay of 0 destroys the pause object at once; any other delay destroys it after that many
    /// seconds.
    /// </summary>
    public void killPausePrefab(float delay)
    {
        if (pauseGameObject != null)
        {
            if (delay == 0)
            {
                Destroy(pauseGameObject);
            }
            else
            {
                Destroy(pauseGameObject, delay);
            }
        }
    }

    public void reloadPausePrefab()
	{
	}

    /// <summary>
    /// On return to the app, when no pause animation is half done, an existing pause object is
    /// recreated in front of the camera, and a running game is paused, so play always resumes in
    /// the pause state.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            if (animationPauseStep == enumAnimationPauseStep.None || animationPauseStep == enumAnimationPauseStep.Paused)
            {
                Debug.Log("need to reload pause");

                if(pauseGameObject!=null) {
                    Destroy (pauseGameObject);
                    
                    pauseGameObject = Instantiate(baseMonde.GamePausePrefab, mainCamera.transform.position, mainCamera.transform.localRotation) as GameObject;
                    pauseGameObject.name = "GamePause";
                    pauseGameObject.transform.Translate(mainCamera.transform.forward * 20f);
                }
                
                if(!paused) {
                    switchPause();
                }
            }
        }
    }

    /// <summary>
    /// Waits one second, then replaces the pause object in front of the camera, creating one even
    /// when none existed.
    /// </summary>
    IEnumerator reloadPausePrefabThread()
    {
        yield return new WaitForSeconds(1);


        if(pauseGameObject!=null) {
            Destroy (pauseGameObject);
        }
        
        pauseGameObject = Instantiate(baseMonde.GamePausePrefab, mainCamera.transform.position, mainCamera.transform.localRotation) as GameObject;
        pauseGameObject.name = "GamePause";
        pauseGameObject.transform.Translate(mainCamera.transform.forward * 20f);
    }


	public void refreshGUI() {
		refreshGUI(true);
	}

	/// <summary>
	/// Creates the GUI when it is missing unless guiRequired is false, which GoodJobWaitThread uses
	/// after the GUI may already be gone. bubbleBlastLeft picks which live and dead icons show: 2
	/// shows two live and one dead, 1 shows one and two, 0 shows three dead, and 3 or more shows
	/// three live. When the level is finished the result stars are moved to match the same count.
	/// </summary>
	public void refreshGUI(bool guiRequired) {
		if(uiRootGUI==null && guiRequired==true) {
			uiRootGUI = Instantiate(prefabUIRootGui).GetComponent <UIRootGUI>();
			uiRootGUI.transform.name="UIRootGUI";
		}
		switch(bubbleBlastLeft)
		{
		case 2:
			if(uiRootGUI!= null) {
				uiRootGUI.TextureBB1.gameObject.SetActive(true);
				uiRootGUI.TextureBB2.gameObject.SetActive(true);
				uiRootGUI.TextureBB3.gameObject.SetActive(false);					
				uiRootGUI.TextureDeadBB1.gameObject.SetActive(false);
				uiRootGUI.TextureDeadBB2.gameObject.SetActive(false);
				uiRootGUI.TextureDeadBB3.gameObject.SetActive(true);
			}

			if(gameFinished == true)
			{
				moveBBStar("BubbleBlastGoodJob1", true);
				moveBBStar("BubbleBlastGoodJob2", true);
				moveBBStar("BubbleBlastGoodJob3", false);
				moveBBStar("BubbleBlastGoodJobDead1", false);
				moveBBStar("BubbleBlastGoodJobDead2", false);
				moveBBStar("BubbleBlastGoodJobDead3", true);
			}			
			break;
			
		case 1:
			
			if(uiRootGUI!= null) {
				uiRootGUI.TextureBB1.gameObject.SetActive(true);
				uiRootGUI.TextureBB2.gameObject.SetActive(false);
				uiRootGUI.TextureBB3.gameObject.SetActive(false);
				uiRootGUI.TextureDeadBB1.gameObject.SetActive(false);
				uiRootGUI.TextureDeadBB2.gameObject.SetActive(true);
				uiRootGUI.TextureDeadBB3.gameObject.SetActive(true);
			}
			if(gameFinished == true)
			{
				moveBBStar("BubbleBlastGoodJob1", true);
				moveBBStar("BubbleBlastGoodJob2", false);
				moveBBStar("BubbleBlastGoodJob3", false);
				moveBBStar("BubbleBlastGoodJobDead1", false);
				moveBBStar("BubbleBlastGoodJobDead2", true);
				moveBBStar("BubbleBlastGoodJobDead3", true);
			}
			break;
			
		case 0:
			
			if(uiRootGUI!= null) {
				uiRootGUI.TextureBB1.gameObject.SetActive(false);
				uiRootGUI.TextureBB2.gameObject.SetActive(false);
				uiRootGUI.TextureBB3.gameObject.SetActive(false);
				uiRootGUI.TextureDeadBB1.gameObject.SetActive(true);
				uiRootGUI.TextureDeadBB2.gameObject.SetActive(true);
				uiRootGUI.TextureDeadBB3.gameObject.SetActive(true);
			}
			if(gameFinished == true)
			{
				moveBBStar("BubbleBlastGoodJob1", false);
				moveBBStar("BubbleBlastGoodJob2", false);
				moveBBStar("BubbleBlastGoodJob3", false);
				moveBBStar("BubbleBlastGoodJobDead1", true);
				moveBBStar("BubbleBlastGoodJobDead2", true);
				moveBBStar("BubbleBlastGoodJobDead3", true);
			}
			break;
			
		default:
			if(uiRootGUI!= null) {
				uiRootGUI.TextureBB1.gameObject.SetActive(true);
				uiRootGUI.TextureBB2.gameObject.SetActive(true);
				uiRootGUI.TextureBB3.gameObject.SetActive(true);
				uiRootGUI.TextureDeadBB1.gameObject.SetActive(false);
				uiRootGUI.TextureDeadBB2.gameObject.SetActive(false);
				uiRootGUI.TextureDeadBB3.gameObject.SetActive(false);
			}
			if(gameFinished == true)
			{
				moveBBStar("BubbleBlastGoodJob1", true);
				moveBBStar("BubbleBlastGoodJob2", true);
				moveBBStar("BubbleBlastGoodJob3", true);
				moveBBStar("BubbleBlastGoodJobDead1", false);
				moveBBStar("BubbleBlastGoodJobDead2", false);
				moveBBStar("BubbleBlastGoodJobDead3", false);
			}
			break;
		}
	}

	public void loadBBBads() {
		uiRootGUI.loadBBBads();
	}

	public void displayGameUI() {
		uiRootGUI.gameObject.SetActive(true);
	}
	
	public void hideGameUI() {
		uiRootGUI.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Finds the named star and sets only its local y: shown stars go to a fixed height, hidden
	/// ones to -1000, far from view; a missing name is ignored.
	/// </summary>
	public void moveBBStar(string name, bool display)
	{
		if(GameObject.Find(name)!=null) {
			Vector3 pos = GameObject.Find(name).transform.localPosition;	
			if(display)
			{
				pos.y = 3.1155190f;
			}
			else
			{
				pos.y = -1000;
			}
			GameObject.Find(name).transform.localPosition = new Vector3(pos.x,pos.y,pos.z);
		}
	}
	
	
	public void displayGameGUIButtons() {
		uiRootGUI.gamePauseButton.gameObject.SetActive(true);
		uiRootGUI.gameSoundButton.gameObject.SetActive(true);
        uiRootGUI.gameReloadButton.gameObject.SetActive(true);
	}
	
	public void hideGameGUIButtons() {
		uiRootGUI.gamePauseButton.gameObject.SetActive(false);
		uiRootGUI.gameSoundButton.gameObject.SetActive(false);
        uiRootGUI.gameReloadButton.gameObject.SetActive(false);
    }
	
	/// <summary>
	/// Asks for a rating on every fifth level from level 10 on: 10, 15, 20 and so on, but not 5.
	/// </summary>
	public void GoodJobWait() {
		if(GlobalVariable.Instance.LevelToLoad%5==0 && GlobalVariable.Instance.LevelToLoad>9) {
			PluginScript.Instance.showAsk4Rate();
		}
		StartCoroutine(GoodJobWaitThread());
	}
	
	/// <summary>
	/// Resets the camera, waits four seconds, then recounts caged bubble blasts; with none left the
	/// game-over screen is shown instead of the win screen, otherwise the count becomes the star
	/// count saved for the level.
	/// </summary>
	IEnumerator GoodJobWaitThread() {
		Camera.main.transform.position = cam1InitPos;
			Camera.main.transform.eulerAngles = camInitAngles;
		yield return new WaitForSeconds(4f);
		
		bubbleBlastLeft = GameObject.FindGameObjectsWithTag("BubbleBlastInCage").Length;
		refreshGUI(false);
		
		if(bubbleBlastLeft==0) {
			GameOverWait();
		}
		else {
			PluginScript.Instance.track("EndLevel/" + Common.int2String0000(GlobalVariable.Instance.LevelToLoad) + "/Stars/" + bubbleBlastLeft);
			GameObject go = Instantiate(baseMonde.GoodJobGameObject);
			go.name="GoodJobGameObject";
			go.GetComponent<GoodJobScript2>().starCount = bubbleBlastLeft;
			Camera.main.transform.position = new Vector3(2.031903f, 6.406885f, -41.50627f);
			
			go.transform.Translate(Vector3.forward * -10);
			
			// The next level is unlocked and the stars are stored before a single save call, so
			// both are written together. A test play (building mode or the editor's test) is no
			// level of the worlds, so it leaves the progress as it was.
			if(!isBuildingMode && !testEditor) {
				PrefsManager.Instance.unlockLevel(GlobalVariable.Instance.LevelToLoad + 1, false);
				PrefsManager.Instance.setLevelStars(GlobalVariable.Instance.LevelToLoad, bubbleBlastLeft, false);
				PrefsManager.save();
			}
		}
		
		// The GUI is destroyed in both cases, so StartGame builds a new one for the next level.
		Destroy(uiRootGUI.gameObject);
		
		// Outside building mode the level's counters are added to the running totals, then the
		// achievements, the score and the cloud values are sent from those totals.
		if(!isBuildingMode) {
			Common.addSentBubbleBlast(BubbleBlastSentCounter);
			Common.addExplodedBomb(ExplodedBombCounter);
			Common.addBubbleFireInWater(BubbleFireInWaterCounter);
			Common.addBubbleFireOnGround(BubbleFireOnGroundCounter);
			Common.addBubbleFireOnPalmTree(BubbleFireOnPalmTreeCounter);
			Common.addBubbleBlastSaved(bubbleBlastLeft);
			Common.addEnemiesDied(enemyAtStart);
			
			Debug.Log("retry : " + retryCount);
			
			Debug.Log("Bubble Blast Send : " + Common.getSentBubbleBlast());
			Debug.Log("Bubble Blast in water : " + Common.getBubbleFireInWater());
			Debug.Log("Bubble Blast on ground : " + Common.getBubbleFireOnGround());
			Debug.Log("Bubble Blast on tree : " + Common.getBubbleFireOnPalmTree());
			Debug.Log("Bubble Blast saved : " + Common.getBubbleBlastSaved());
			Debug.Log("Bubble Blast died : " + Common.getEnemiesDied());
			Debug.Log("Bubble Blast bomb : " + Common.getExplodedBomb());
			Debug.Log("Bubble Blast level : " + GlobalVariable.Instance.LevelToLoad);
			Debug.Log("Bubble Blast Send : " + BubbleBlastSentCounter);


			GameCenterManager.Instance.checkAchievement(GlobalEnums.enumAchievement.LevelRetry,retryCount);
			GameCenterManager.Instance.checkAchievement(GlobalEnums.enumAchievement.BubblesSent,Common.getSentBubbleBlast ());
			GameCenterManager.Instance.checkAchievement(GlobalEnums.enumAchievement.BubblesInWater,Common.getBubbleFireInWater ());
			GameCenterManager.Instance.checkAchievement(GlobalEnums.enumAchievement.BubblesOnGround,Common.getBubbleFireOnGround ());
			GameCenterManager.Instance.checkAchievement(GlobalEnums.enumAchievement.BubblesOnPalmTree,Common.getBubbleFireOnPalmTree ());
			GameCenterManager.Instance.checkAchievement(GlobalEnums.enumAchievement.SavedBubbleBlast,Common.getBubbleBlastSaved ());
			GameCenterManager.Instance.checkAchievement(GlobalEnums.enumAchievement.EnemiesDied,Common.getEnemiesDied ());
			GameCenterManager.Instance.checkAchievement(GlobalEnums.enumAchievement.ExplodedBombs,Common.getExplodedBomb ());
			GameCenterManager.Instance.checkAchievement(GlobalEnums.enumAchievement.Finished1stWorld,GlobalVariable.Instance.LevelToLoad);
			GameCenterManager.Instance.checkAchievement(GlobalEnums.enumAchievement.FinishedLevelWithAmountOfBubbles,BubbleBlastSentCounter);
			
			GameCenterManager.Instance.submitScore(Common.getBubbleBlastSaved ());
			
			iCloudManager.Instance.sendCloudValues();
		}
	}
	
	public void GameOverWait() {
		StartCoroutine(GameOverWaitThread());
	}
	
	/// <summary>
	/// Tracks the loss, plays its sound and resets the camera, then after half a second creates the
	/// game-over object whose name Update and startLevelNow look for.
	/// </summary>
	IEnumerator GameOverWaitThread() {
		PluginScript.Instance.track("GameOverLevel/" + Common.int2String0000(GlobalVariable.Instance.LevelToLoad));
        playSound(GlobalVariable.enumSounds.gameover);
        
		Camera.main.transform.position = cam1InitPos;
		Camera.main.transform.eulerAngles = camInitAngles;
		yield return new WaitForSeconds(0.5f);
		
		GameObject go = Instantiate(baseMonde.GameOverGameObject);
		go.name="GameOverGameObject";
		Camera.main.transform.position = new Vector3(2.031903f, 6.406885f, -41.50627f);
		go.transform.Translate(Vector3.forward * -10);
	}
	
	/// <summary>
	/// Stores the camera pose that CameraMoveToInitPosition and the result coroutines restore.
	/// </summary>
	public void saveCamPosition(Camera cam) {
		cam1InitPos = cam.transform.position;
		camInitAngles = cam.transform.eulerAngles;
	}
	
	public void CameraMoveToInitPosition(Camera cam) {
		cam.transform.position = cam1InitPos;
		cam.transform.eulerAngles = camInitAngles;
		
	}

	/// <summary>
	/// isJiggling is set even when a shake is already running; such a call returns at once, so it
	/// neither changes the amount nor extends the duration.
	/// </summary>
	public void jiggleCam(float amt, float duration) {
		isJiggling = true;
		if(posBeforeJiggle != new Vector3(0f, 0f, 0f)) {
			return;
		}
		posBeforeJiggle = mainCamera.transform.position;
		jiggleAmt = amt;
		StartCoroutine(jiggleCam2(duration));
	}
	
	/// <summary>
	/// After the duration the shake stops, the camera returns to the saved position and the zero
	/// vector marks that no shake is running.
	/// </summary>
	IEnumerator jiggleCam2(float duration) {
		yield return new WaitForSeconds(duration);
		jiggleAmt = 0;
		mainCamera.transform.position = posBeforeJiggle;
		posBeforeJiggle = new Vector3(0f, 0f, 0f);
		
		isJiggling = false;
	}
}
