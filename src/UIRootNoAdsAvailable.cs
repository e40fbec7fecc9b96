using UnityEngine;

public class UIRootNoAdsAvailable : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Registered as UIRootQuit while enabled and cleared only on destroy, unless a newer notice
    /// has registered since. Disabling leaves the reference in place.
    /// </summary>
    public void OnDestroy()
    {
        if (HomeCameraScript.Instance.UIRootQuit == GetComponent<UIRoot>())
            HomeCameraScript.Instance.UIRootQuit = null;
    }

    public void OnEnable()
    {
        HomeCameraScript.Instance.UIRootQuit = GetComponent<UIRoot>();
    }

    public void OnDisable()
    {
    }
}
