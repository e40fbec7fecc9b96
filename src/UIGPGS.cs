/*
 * Keeps three GPGSButtons in step with the sign-in state. OnEnable serves both as the enable hook
 * and as the handler for login success and failure events.
 */
using UnityEngine;

public class UIGPGS : MonoBehaviour
{
    public GPGSButton   connection;

    public GPGSButton achievements;

    public GPGSButton leaderboard;

    void OnDestroy()
    {
        // These removals mirror the subscriptions in Start, so the singleton stops calling into
        // this object once it is destroyed.
        PluginScript.Instance.GPGSLoginSuccess -= OnEnable;
        PluginScript.Instance.GPGSLoginFail -= OnEnable;
    }

    // Use this for initialization
    void Start()
    {
        PluginScript.Instance.GPGSLoginSuccess += OnEnable;
        PluginScript.Instance.GPGSLoginFail += OnEnable;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        changeState(PluginScript.Instance.isSignedIn());
    }

    public void changeState(bool state)
    {
        connection.changeState(state);
        achievements.changeState(state);
        leaderboard.changeState(state);
    }
}
