using UnityEngine;

public class CameraRatio : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        // Screens 480 pixels wide or narrower get a fixed 800/480 aspect, about 1.667.
        if (Screen.width <= 480)
        {
            GetComponent<Camera>().aspect = 800.0f / 480.0f;
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
