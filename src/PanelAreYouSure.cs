/*
 * Runs a yes/no confirmation popup. DelLevel or DelFavorite sets the question text and tags both
 * SelectorButtons with the matching answer enums. show toggles the panel and replays its scale
 * tween each time it opens.
 */
using UnityEngine;

public class PanelAreYouSure : MonoBehaviour {
    GameObject _toDelete;
    public SelectorButton btn_yes;
    public SelectorButton btn_no;
    public UILabel label;
    
    public GameObject toDelete
    {
        get {  return _toDelete; }
        set { _toDelete = value; }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        show(false);
    }

    /// <summary>
    /// Calling Reset before enabling makes the TweenScale start again from the beginning on every
    /// opening, rather than resuming where it stopped.
    /// </summary>
    public void show(bool active)
    {
        gameObject.SetActive(active);
        if (active)
        {
            GetComponent<TweenScale>().Reset();
            GetComponent<TweenScale>().enabled = true;
        }
    }

    public void DelLevel()
    {
        label.text = TextManager.GetText ("Delete this level ?");
        btn_yes.button = GlobalEnums.enumButton.Sure_Yes_DelLevel;
        btn_no.button = GlobalEnums.enumButton.Sure_No_DelLevel;
    }

    public void DelFavorite()
    {
        label.text = TextManager.GetText ("Delete this favorite ?");
        btn_yes.button = GlobalEnums.enumButton.Sure_Yes_DelFav;
        btn_no.button = GlobalEnums.enumButton.Sure_No_DelFav;
    }
}
