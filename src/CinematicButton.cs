using UnityEngine;

public class CinematicButton : MonoBehaviour
{
    public GlobalEnums.enumGUICinematicButton buttonType;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    //works for Touch
    private void OnClick()
    {
        switch (buttonType)
        {
            case GlobalEnums.enumGUICinematicButton.SkipCinematic:
                GlobalVariable.Instance.SceneToLoad = GlobalVariable.enumSceneToLoad.Game;
                GlobalVariable.Instance.LevelToLoad = 1;
                Application.LoadLevel("SceneLoading");
                break;
        }
    }
}
