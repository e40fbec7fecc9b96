/*
 * When the choice screen starts, decides from GlobalVars.lastPanel whether to show it or jump back
 * to the screen the player came from. Returning from Community or SelectLevel resets GlobalVars,
 * reopens that screen and hides this panel. Otherwise it resets GlobalVars, and Refresh tints the
 * edit and play buttons by whether PrefManager has a saved file.
 */
using UnityEngine;

public class PanelChoice : MonoBehaviour {
    public GameObject btnEdit;
    public GameObject btnPlay;
    public GameObject msgNoFile;
	// Use this for initialization
	void Start () {
        PluginScript.Instance.hidePub();
        if (GlobalVars.Instance.lastPanel != GlobalEnums.enumPanel.None)
        {
            switch (GlobalVars.Instance.lastPanel)
            {
                case GlobalEnums.enumPanel.Community:
                    GlobalVars.Instance.reset();
                    SelectionManager.Instance.showPanelCommunity(true);
                break;
                case GlobalEnums.enumPanel.SelectLevel:
                    GlobalVars.Instance.reset();
                Camera.main.GetComponent<CameraSelection>().goToChooseLevelCreated(false);
                break; 
            }
            // Any lastPanel other than None hides this panel, including values that match neither
            // case above.
            gameObject.SetActive(false);
        }
        else
        {
            GlobalVars.Instance.reset();
            Refresh();
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void Refresh()
    {
        msgNoFile.SetActive(false);
        // Both buttons are grey at half brightness when there is no file and blue otherwise; the
        // no-file message is hidden in either case.
        if (PrefManager.Instance.haveFile() == false)
        {
            btnEdit.GetComponentInChildren<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1);
            btnPlay.GetComponentInChildren<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1);
        }
        else
        {
            btnEdit.GetComponentInChildren<UISprite>().color = new Color(0.0f, 0.74509804f, 1, 1);
            btnPlay.GetComponentInChildren<UISprite>().color = new Color(0.0f, 0.74509804f, 1, 1);
        }

    }
}
