/*
 * Starts the asynchronous load of the scene chosen in GlobalVariable.SceneToLoad, with unknown
 * values falling back to the home menu, after hiding ads when PluginScript exists.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreenScript : MonoBehaviour
{
    private AsyncOperation async;

    IEnumerator Start()
    {
        if (PluginScript.Instance != null)
            PluginScript.Instance.hidePub();

        switch (GlobalVariable.Instance.SceneToLoad)
        {
            case GlobalVariable.enumSceneToLoad.Game:
                async = Application.LoadLevelAsync("SceneGameBase");
                break;
            case GlobalVariable.enumSceneToLoad.Home:
                async = Application.LoadLevelAsync("MenuScene");
                break;
            case GlobalVariable.enumSceneToLoad.LevelSelector:
                async = Application.LoadLevelAsync("MenuSceneLevel");
                break;

            case GlobalVariable.enumSceneToLoad.Cinematic001:
                async = Application.LoadLevelAsync("Cinematic001-01");
                break;

            default:
                async = Application.LoadLevelAsync("MenuScene");
                break;
        }

        // Resetting to Home right after the load starts means any later visit to this scene goes
        // home unless a caller sets SceneToLoad again.
        GlobalVariable.Instance.SceneToLoad = GlobalVariable.enumSceneToLoad.Home;

        yield return async;
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
