/*
 * Keeps one ads object alive across scene loads and turns a rewarded video into a level start.
 * showVideoToStartLevel stores the requested level before showing the video, and UnityAdsResult
 * reads it back: a finished video loads that level through the loading scene, while a skip or
 * failure returns to the level selector. Both paths record a tracking event keyed by the
 * zero-padded level number.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsManager : MonoBehaviour
{
    public UIRootNoAdsAvailable uirootNoVideoPrefab;

    private static UnityAdsManager instance = null;

    public static UnityAdsManager Instance
    {
        get { return instance; }
    }

    public GameObject currentPopup;
    private int cntVideoViewed = 0;
    private int levelIndexToLoad = -1;

    private void Awake()
    {
        // A second copy created by a later scene destroys itself, so Instance keeps pointing at
        // the first one.
        if (instance != null && instance != this)
        {
            DestroyObject(this);
            DestroyObject(this.gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    #region MonoBehaviorMethod

    // Use this for initialization
    private void Start()
    {
        initUnityAds(false);
    }

    // Update is called once per frame
    private void Update()
    {
    }

    #endregion MonoBehaviorMethod

    #region ManageVideo

    public bool Android_TestMode
    {
        get { return false; }
    }

    public bool iOS_TestMode
    {
        get { return false; }
    }

    public void initUnityAds(bool test)
    {
        // On platforms without ads support nothing is initialised.
        if (!Advertisement.isSupported)
        {
            Debug.LogError("UnityAds not supported !!!");
            return;
        }

        if (Android_TestMode)
        {
            Debug.LogError("UNITY ADS ANDROID EN MODE TEST !!!!!!!!!!!!!!");
        }

        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", Android_TestMode);
    }

    public bool isUnityAdsReady()
    {
        return Advertisement.IsReady();
    }

    public void showVideoToStartLevel(int levelIndex)
    {
        // Kept in a field because the result callback receives only the outcome, not the level.
        levelIndexToLoad = levelIndex;
        var op = new ShowOptions();
        op.resultCallback = UnityAdsResult;
        Advertisement.Show("rewardedVideoZone", op);
    }

    public void UnityAdsResult(ShowResult result)
    {
        Debug.Log("UnityAdsResult : " + result);
        switch (result)
        {
            case ShowResult.Finished:
                // cntVideoViewed counts finished videos for this object's lifetime and is not
                // saved.
                cntVideoViewed++;
                // With level 7 the tracked path is UnityAds/Level0007/Finished.
                PluginScript.Instance.track("UnityAds/Level" + Common.int2String0000(levelIndexToLoad) + "/Finished");
                GlobalVariable.Instance.SceneToLoad = GlobalVariable.enumSceneToLoad.Game;
                GlobalVariable.Instance.LevelToLoad = levelIndexToLoad;
                Application.LoadLevel("SceneLoading");
                break;

            case ShowResult.Skipped:
                PluginScript.Instance.track("UnityAds/Level" + Common.int2String0000(levelIndexToLoad) + "/Skipped");
                GlobalVariable.Instance.SceneToLoad = GlobalVariable.enumSceneToLoad.LevelSelector;
                Application.LoadLevel("SceneLoading");
                break;

            case ShowResult.Failed:
                PluginScript.Instance.track("UnityAds/Level" + Common.int2String0000(levelIndexToLoad) + "/Failed");
                GlobalVariable.Instance.SceneToLoad = GlobalVariable.enumSceneToLoad.LevelSelector;
                Application.LoadLevel("SceneLoading");
                break;
        }
    }

    public void showNoVideoAvailableUIRoot()
    {
        var go = Instantiate(uirootNoVideoPrefab);
        // Only one notice stays open: the previous popup is destroyed before the new one is
        // remembered.
        if(currentPopup != null){
            GameObject.Destroy(currentPopup);
        }
        currentPopup = go.gameObject;
    }

    #endregion ManageVideo
}
