/*
 * Each instance acts as one Google Play Games menu button, and its type sets its role. Clicking
 * Connection signs in or out, and clicking Achievements or Leaderboard opens the matching Android
 * game-services screen. changeState refreshes the look: Connection swaps its label text, while the
 * other two switch their background between the enabled and disabled colours.
 */
using UnityEngine;

public class GPGSButton : MonoBehaviour
{
    public GlobalEnums.enumGPGSButton type;

    public static Color btnColorEnable = new Color(0f, 170f/255f, 50f/255f);
    public static Color btnColorDisable = new Color(0.5f, 0.5f, 0.5f);

    public UIWidget background;

    public UILabel label;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}


    void OnClick()
    {
        switch(type)
        {
            case GlobalEnums.enumGPGSButton.Connection:
                // The branch follows the current sign-in state. The label changes only when
                // changeState is called, which UIGPGS does after login events.
                if (PluginScript.Instance.isSignedIn())
                {
                    PluginScript.Instance.GPGSLogout();
                }
                else
                {
                    PluginScript.Instance.GPGSLogin();
                }
                break;

            case GlobalEnums.enumGPGSButton.Achievements:

                // This opens the screen without checking the sign-in state.
                AndroidPlugin.GameServices.Achievements.show();
                break;

            case GlobalEnums.enumGPGSButton.Leaderboard:

                AndroidPlugin.GameServices.Leaderboards.showAll();
                break;
        }
    }

    /// <summary>
    /// Passing true gives the signed-in look and false the signed-out look; callers pass the
    /// sign-in state.
    /// </summary>
    public void changeState(bool state)
    {
        if(state)
        {
            connect();
        }
        else
        {
            disconnect();
        }
    }

    void connect()
    {
        switch (type)
        {
            case GlobalEnums.enumGPGSButton.Connection:
                // When signed in, the label offers to disconnect; the text comes from a
                // TextManager key.
                label.text = TextManager.GetText("res_google_disconnect");
                break;

            case GlobalEnums.enumGPGSButton.Achievements:
                // Achievements and Leaderboard use the same colour rule; only the label of
                // Connection changes.
                background.color = btnColorEnable;
                break;

            case GlobalEnums.enumGPGSButton.Leaderboard:
                background.color = btnColorEnable;
                break;
        }
    }

    void disconnect()
    {
        switch (type)
        {
            case GlobalEnums.enumGPGSButton.Connection:
                label.text = TextManager.GetText("res_google_connect");
                break;

            case GlobalEnums.enumGPGSButton.Achievements:
                background.color = btnColorDisable;
                break;

            case GlobalEnums.enumGPGSButton.Leaderboard:
                background.color = btnColorDisable;
                break;
        }
    }
}
