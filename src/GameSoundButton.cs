/*
 * Shows the sound-on or sound-off icon according to the given state, with exactly one of the two
 * textures active.
 */
using UnityEngine;

public class GameSoundButton : MonoBehaviour 
{
    public UITexture imgSoundON;
    public UITexture imgSoundOFF;
    // Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Changes only the icons, not any sound setting.
    /// </summary>
    public void setSoundImage(bool SoundIsOn)
    {
        
        if (SoundIsOn)
        {
            imgSoundON.gameObject.SetActive(true);
            imgSoundOFF.gameObject.SetActive(false);
        }
        else
        {
            imgSoundON.gameObject.SetActive(false);
            imgSoundOFF.gameObject.SetActive(true);
        }
    }
}
