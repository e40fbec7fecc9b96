/*
 * A message dialog that slides up to the centre of the screen and back down with a TweenPosition.
 * When the tween finishes, afterEnabled or afterDisabled updates the state. While the dialog is
 * shown, the scene's manager has currentPanel set to Dialog, and hiding restores the earlier
 * value: EditorManager in the "editeur" scene, SelectionManager in other scenes. The message
 * methods set the text and layout of the two labels. A click hides the dialog. If it was opened
 * with share set, hiding it in the editor then opens the PanelAsk share question.
 */
using UnityEngine;

public class PanelDialog : MonoBehaviour {
	
	/// <summary>
	/// Fetched on the first show call, because this class has no Awake.
	/// </summary>
	TweenPosition tp = null;
	bool isShow = false;
	bool isMoving = false;
	public UILabel label1;
	public UILabel label2;
	GlobalEnums.enumPanel lastPanel;
	/// <summary>
	/// Set by show(true, true) and cleared once afterDisabled has opened the share question, so the
	/// question is asked only once per showing.
	/// </summary>
	bool ShowAskForShare;
	
	//----------------
	//	Initialisation
	//----------------
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
	
	//----------------
	//	Methods
	//----------------
	
	void OnClick()
	{
		// Clicking anywhere on the dialog hides it without asking to share.
		show(false,false);
	}
	
	/// <summary>
	/// Calls made during a slide are ignored. A call that does not change the state starts no slide
	/// and leaves isMoving clear.
	/// </summary>
	public void show(bool active,bool share)
	{
		if(tp == null)
			tp = GetComponent<TweenPosition>();
		
		if(isMoving)
			return;
		isMoving = isShow != active;
		
		if( !isShow && active )
		{
			ShowAskForShare = share;
			tp.from = transform.localPosition;
			// Slides in from wherever the panel currently is, to x 0 and y 0 at depth −200; hiding
			// moves it to y −800.
			tp.to = new Vector3(0f,0f,-200f);
			tp.eventReceiver = gameObject;
			// The tween calls this method by name on eventReceiver when it finishes, so renaming
			// afterEnabled or afterDisabled stops the state from updating.
			tp.callWhenFinished = "afterEnabled";
			// Restarts the tween from its beginning, so a second showing plays the full slide.
			tp.Reset();
			tp.enabled = true;
		}
		else if( isShow && !active)
		{
			tp.from = transform.localPosition;
			tp.to = new Vector3(0f,-800f,-200f);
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
		if(Application.loadedLevelName == "editeur")
		{
			// The panel in use before the dialog opened is saved here and restored by
			// afterDisabled.
			lastPanel = EditorManager.Instance.currentPanel; 
			EditorManager.Instance.currentPanel = GlobalEnums.enumPanel.Dialog;
		}
		else
		{
			lastPanel = SelectionManager.Instance.currentPanel; 
			SelectionManager.Instance.currentPanel = GlobalEnums.enumPanel.Dialog;
		}
	}
	
	void afterDisabled()
	{
		isMoving = false;
		isShow = false;
		if(Application.loadedLevelName == "editeur")
		{
			EditorManager.Instance.currentPanel = lastPanel;
			if(ShowAskForShare)
			{
				EditorManager.Instance.PanelAsk.askForShare();
				EditorManager.Instance.PanelAsk.show(true);
				ShowAskForShare = false;
			}
		}
		else
		{
			SelectionManager.Instance.currentPanel = lastPanel;
		}
		// Cleared so that a saved value cannot be restored a second time.
		lastPanel = GlobalEnums.enumPanel.None;
		
	}
	
	public void fileSave()
	{
		label1.gameObject.SetActive(false);
		label2.gameObject.SetActive(true);
		label2.text = TextManager.GetText("Level Saved !");
		label2.transform.localPosition = Vector3.zero;	
	}
	
	public void valueIncorrect()
	{
		label1.gameObject.SetActive(false);
		label2.gameObject.SetActive(true);
		label2.text = TextManager.GetText("Wrong Level name");
		label2.transform.localPosition = Vector3.zero;	
	}
	
	public void alreadyExist()
	{
		label1.gameObject.SetActive(true);
		label2.gameObject.SetActive(true);
		label1.text = TextManager.GetText("Wrong Level name");
		label2.text = TextManager.GetText("Level name already exist");
		// Two-line layout: label2 is moved 35 units below label1. One-line messages put label2
		// back at the origin.
		label2.transform.localPosition = new Vector3(0,-35,0);	
	}
	
	public void LevelIncorrect()
	{
		label1.gameObject.SetActive(true);
		label2.gameObject.SetActive(true);
		label1.text = TextManager.GetText("Wrong Level");
		// Both counts are filled into the localized text, giving "at least 3 enemies and 2
		// objects".
		label2.text = TextManager.GetText("You must have at least %1s enemies and %2s objects in game").Replace("%1s","3").Replace("%2s","2");
		label2.transform.localPosition = new Vector3(0,-35,0);	
	}
	
	public void haveToFullVersion()
	{
		label1.gameObject.SetActive(false);
		label2.gameObject.SetActive(true);
		label2.text = TextManager.GetText("This feature is available only with full version");
		label2.transform.localPosition = Vector3.zero;			
	}
	
	public void connexionError()
	{
		label1.gameObject.SetActive(false);
		label2.gameObject.SetActive(true);
		label2.text = TextManager.GetText("Check your internet connection");
		label2.transform.localPosition = Vector3.zero;			
	}
	
	public void favoriteSave()
	{
		label1.gameObject.SetActive(false);
		label2.gameObject.SetActive(true);
		label2.text = TextManager.GetText("Favorite Saved");
		label2.transform.localPosition = Vector3.zero;
	}
	
	public void ShareCommunity()
	{
		label1.gameObject.SetActive(false);
		label2.gameObject.SetActive(true);
		label2.text = TextManager.GetText("Your level will be share to the community");
		label2.transform.localPosition = Vector3.zero;
	}
}
