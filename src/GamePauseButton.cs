/*
 * Swaps the pause button's icon so exactly one texture is active: paused shows the play image,
 * running shows the pause image. Nothing changes in editor test mode.
 */
using UnityEngine;

public class GamePauseButton : MonoBehaviour 
{
    public UITexture imgPause;
    public UITexture imgPlay;
    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void setPauseImage(bool Pause)
    {
        if (GameManager.Instance.testEditor) return;

        if (Pause)
        {
            imgPlay.gameObject.SetActive(true);
            imgPause.gameObject.SetActive(false);
        }
        else
        {
            imgPlay.gameObject.SetActive(false);
            imgPause.gameObject.SetActive(true);
        }
    }
}
