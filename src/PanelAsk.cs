/*
 * Slides a question prompt in and out with a TweenPosition, and updates which panel EditorManager
 * treats as current once each slide ends. show starts a slide, and the tween's finish callback,
 * named by callWhenFinished, then runs afterEnabled or afterDisabled. Those two clear isMoving and
 * flip isShow. askForShare fills in the text and the button roles but does not open the prompt
 * itself.
 */
using UnityEngine;

public class PanelAsk : MonoBehaviour {
    TweenPosition tp;
    bool isShow;
    public UILabel label;
    public UIButton btnLeft;
    public UIButton btnRight;
    bool isMoving;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnClick()
    {
    }

    /// <summary>
    /// Calls made while a slide is running are dropped, so opening and then quickly closing leaves
    /// only the first slide in effect.
    /// </summary>
    public void show(bool active)
    {
        if (tp == null)
        {
            tp = GetComponent<TweenPosition>();
        }
        if (isMoving)
        {
            return;
        }
        // Set only when a slide starts, so asking for the state the prompt already has does nothing.
        isMoving = isShow != active;
        if (!isShow && active)
        {
            tp.from = transform.localPosition;
            tp.to = new Vector3(0f, 0f, -100f);
            tp.eventReceiver = gameObject;
            tp.callWhenFinished = "afterEnabled";
            tp.Reset();
            tp.enabled = true;
        }
        else if (isShow && !active)
        {
            tp.from = transform.localPosition;
            // Closing moves the prompt to y -800 at the same z of -100 that the open position
            // uses.
            tp.to = new Vector3(0f, -800f, -100f);
            tp.eventReceiver = gameObject;
            tp.callWhenFinished = "afterDisabled";
            tp.Reset();
            tp.enabled = true;
        }
        
    }

    void afterEnabled()
    {
        isMoving = false;
        isShow = true;
        EditorManager.Instance.currentPanel = GlobalEnums.enumPanel.Dialog;
    }

    void afterDisabled()
    {
        isMoving = false;
        isShow = false;
        EditorManager.Instance.currentPanel = GlobalEnums.enumPanel.Editeur;
    }

    public void askForShare()
    {
        label.gameObject.SetActive(true);
        btnLeft.gameObject.SetActive(true);
        btnRight.gameObject.SetActive(true);
        label.text = TextManager.GetText("Would you like to share this level to the community ?");
        btnLeft.GetComponent<GameButton>().button = GlobalEnums.enumButton.Share_Yes;
        btnRight.GetComponent<GameButton>().button = GlobalEnums.enumButton.Share_No;
    }

}
