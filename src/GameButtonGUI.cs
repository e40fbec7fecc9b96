/*
 * Dispatches clicks on in-game GUI buttons by the buttonType set on each instance. The actions are
 * sound and pause toggles, reload, level navigation, intro skip, scene exits for the editor flow,
 * level approval and favourites. Most cases call GameManager and then dontSendBubbles1sec. Refuse
 * and Validate post the choice to the web API and lock every button through the static clicked
 * flag. One second later they load the world selection scene, which also unlocks the buttons.
 */
using UnityEngine;
using System.Collections;

public class GameButtonGUI : MonoBehaviour 
{
    public GlobalEnums.enumGUIGameButton buttonType;
    /// <summary>
    /// Set on the game-over screen's reload button so a retry from there is counted.
    /// </summary>
    public bool fromGameOver;
    // Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {

    }

    /// <summary>
    /// Static, so shared by all instances: while a Refuse or Validate is pending, every
    /// GameButtonGUI ignores clicks until WaitBeforeMondeSelection clears it.
    /// </summary>
    private static bool clicked = false;

    void OnClick()
    {
        if (clicked)
            return;

        switch (buttonType)
        {
            case GlobalEnums.enumGUIGameButton.SoundSwitch:
                // set the mute state to true else false
                GameManager.Instance.switchSound();
                GameManager.Instance.dontSendBubbles1sec();
                break;
            case GlobalEnums.enumGUIGameButton.Reload:
                if (fromGameOver) GameManager.Instance.retryCount++;
                GameManager.Instance.ReloadLevel();
                GameManager.Instance.dontSendBubbles1sec();
                break;
            case GlobalEnums.enumGUIGameButton.PauseSwitch:
                GameManager.Instance.switchPause();
                GameManager.Instance.dontSendBubbles1sec();
                break;
            case GlobalEnums.enumGUIGameButton.BackHome:
                Application.LoadLevel("MenuScene");
                GameManager.Instance.dontSendBubbles1sec();
                break;
            case GlobalEnums.enumGUIGameButton.NextLevel:
                // Outside building mode this moves to the next level or back to the level
                // selector; in building mode it starts the game instead.
                if (!GameManager.Instance.isBuildingMode)
                {
                    // Level numbers run on across worlds, so this computes the position inside the
                    // world, from 1 to LevelPerWorld. With 20 per world, level 40 gives 39 % 20 +
                    // 1 = 20, the last of its world, and goes to the selector; level 41 gives 1.
                    if ((GlobalVariable.Instance.LevelToLoad - 1) % GlobalVariable.Instance.LevelPerWorld(false) + 1 == GlobalVariable.Instance.LevelPerWorld(false))
                    {
                        GlobalVariable.Instance.SceneToLoad = GlobalVariable.enumSceneToLoad.LevelSelector;
                        Application.LoadLevel("SceneLoading");
                    }
                    else if (MyInApp.Instance.isLiteVersion() && GlobalVariable.Instance.LevelToLoad > 20)
                    {
                        GlobalVariable.Instance.SceneToLoad = GlobalVariable.enumSceneToLoad.LevelSelector;
                        Application.LoadLevel("SceneLoading");
                    }
                    else
                    {
                        GlobalVariable.Instance.LevelToLoad++;
                        GameManager.Instance.ForceLoadLevel(GlobalVariable.Instance.LevelToLoad);
                    }
                    // Whichever branch ran, the next level starts with zero retries.
                    GameManager.Instance.retryCount = 0;
                    GameManager.Instance.dontSendBubbles1sec();
                }
                else
                {
                    GameManager.Instance.StartGame();
                }
                break;
            case GlobalEnums.enumGUIGameButton.SkipLevelIntro:
                // Runs game time ten times faster to fast-forward the intro, then fades the audio
                // and removes the skip button.
                Time.timeScale = 10;
                AudioScript.Instance.FadeOutAudioSkipLevelIntro();
                Destroy(GameManager.Instance.uiRootGUI.gameSkipLevelIntroButton);
                break;
            case GlobalEnums.enumGUIGameButton.BackInGame:
                // The BackInGame, BackEditor and back-to-world buttons load scenes asynchronously;
                // BackEditor does nothing outside edit mode.
                if (GlobalVars.Instance.playerAction == GlobalEnums.enumPlayerAction.Edit)
                {
                    Application.LoadLevelAsync("editeur");

                }
                else
                {
                    Application.LoadLevelAsync("MondeSelection");
                }
                
                break;

            case GlobalEnums.enumGUIGameButton.BackEditor:
                if (GlobalVars.Instance.playerAction == GlobalEnums.enumPlayerAction.Edit)
                {
                    Application.LoadLevelAsync("editeur");
                   
                }
                break;

            case GlobalEnums.enumGUIGameButton.BackHomeEditor:
                // Clears the remembered panel before loading, which BackLastPanelEditor does not
                // do.
                GlobalVars.Instance.lastPanel = GlobalEnums.enumPanel.None;
                Application.LoadLevelAsync("MondeSelection");
                break;

            case GlobalEnums.enumGUIGameButton.BackLastPanelEditor:
                Application.LoadLevelAsync("MondeSelection");
                break;

            case GlobalEnums.enumGUIGameButton.Refuse:
                clicked = true;
                StartCoroutine(admin(false));
                StartCoroutine(WaitBeforeMondeSelection());
                break;

            case GlobalEnums.enumGUIGameButton.Validate:
                clicked = true;
                StartCoroutine(admin(true));
                StartCoroutine(WaitBeforeMondeSelection());
                break;

            case GlobalEnums.enumGUIGameButton.AddFav:
                PrefManager.Instance.saveFavorite(GlobalVars.Instance.currentLevel);
                // Expects a ButtonFavScript on the same object; its message is shown and the
                // button then hides itself.
                GetComponent<ButtonFavScript>().MsgfavAdd.SetActive(true);
                // The favourite request is sent only when no local file named after the level
                // exists.
                if (!PrefManager.Instance.fileExist(GlobalVars.Instance.currentLevel.levelName))
                {
                    StartCoroutine(fav());     
                }
                gameObject.SetActive(false);
                break;

            case GlobalEnums.enumGUIGameButton.PlayGameRecorded:
                break;
        }
    }

    
    /// <summary>
    /// Posts the current level id and action 1 for validate or 0 for refuse to the API's validation
    /// endpoint, then waits for the request.
    /// </summary>
    private IEnumerator admin(bool validate)
    {
        WWWForm form = new WWWForm();
        form.AddField("li", GlobalVars.Instance.currentLevel.idLvl);
        if (validate)
        {
            form.AddField("action", 1);
        }
        else
        {
            form.AddField("action", 0);
        }
        WWW www = new WWW(GlobalVars.Instance.urlApi + "?type=" + GlobalEnums.enumApiType.validation.ToString(), form);
        yield return www;
    }

    /// <summary>
    /// Posts the level id and the device id to the API's fav endpoint.
    /// </summary>
    private IEnumerator fav()
    {
        WWWForm form = new WWWForm();
        form.AddField("li", GlobalVars.Instance.currentLevel.idLvl);
        form.AddField("gi", PrefManager.Instance.getIdDevice());
        WWW www = new WWW(GlobalVars.Instance.urlApi + "?type=" + GlobalEnums.enumApiType.fav.ToString(), form);
        yield return www;
    }

    /// <summary>
    /// Clears the shared lock just before loading, one second after a Refuse or Validate click.
    /// </summary>
    private IEnumerator WaitBeforeMondeSelection()
    {
        yield return new WaitForSeconds(1);
        clicked = false;
        Application.LoadLevelAsync("MondeSelection");
    }
}
