/*
 * An editor file panel that slides in and out like PanelDialog, setting EditorManager.currentPanel
 * to File or Editeur when its tween finishes. saveSaveAs shows only the Save and Save As buttons.
 * saveWithInput shows the name inputs with yes and no buttons. The input submit handlers fill
 * fileName and userName, which SaveNewLevel checks, gives an id and stores through PrefManager as
 * the new current level. SaveLevel overwrites the current level, and testLevel passes the level
 * text through GlobalVars.tmp and loads the test scene.
 */
using UnityEngine;
using System.Collections;

public class PanelFile : MonoBehaviour {

	public string fileName;
	public string userName;
	public UIButton yesBtn;
	public UIButton noBtn;
	public UIInput inputFile;
	public UIInput inputName;
	public UILabel labelLevelName; 
	public UILabel labelCreatedBy; 
	public UIButton saveBtn; 
	public UIButton saveAsBtn; 
	
	TweenPosition tp;
	bool isShow = false;
	bool isMoving = false;
	
	//----------------
	//	Initialisation
	//----------------
	
	void Awake () 
	{
		// Fetched in Awake so show can run before Start.
		tp = this.GetComponent<TweenPosition>();
	}
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
	
	//----------------
	//	Methods
	//----------------	
	
	public void show(bool active)
	{
		// The same lock as in PanelDialog: a show call that does not change the state starts no
		// slide and leaves isMoving clear.
		if(isMoving)
			return;
		isMoving = isShow != active;
		if( !isShow && active )
		{
			tp.from = transform.localPosition;
			tp.to = new Vector3(0f,0f,-100f);
			tp.eventReceiver = gameObject;
			tp.callWhenFinished = "afterEnabled";
			tp.Reset();
			tp.enabled = true;
		}
		else if( isShow && !active)
		{
			tp.from = transform.localPosition;
			tp.to = new Vector3(0f,-800f,-100f);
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
		EditorManager.Instance.currentPanel = GlobalEnums.enumPanel.File; 
	}
	
	void afterDisabled()
	{
		isMoving = false;
		isShow = false;
		EditorManager.Instance.currentPanel = GlobalEnums.enumPanel.Editeur; 
	}
	
	public void saveSaveAs()
	{
		yesBtn.gameObject.SetActive(false);
		noBtn.gameObject.SetActive(false);
		inputFile.gameObject.SetActive(false);
		inputName.gameObject.SetActive(false);
		labelLevelName.gameObject.SetActive(false);
		labelCreatedBy.gameObject.SetActive(false);
		saveBtn.gameObject.SetActive(true);
		saveAsBtn.gameObject.SetActive(true);
		// In the lite version, once 3 or more files exist, the Save As button is only tinted grey;
		// its click is not blocked here.
		if(MyInApp.Instance.isLiteVersion())
		{
			if(PrefManager.Instance.nbFiles()>=3)
				saveAsBtn.GetComponentInChildren<UISprite>().color = new Color(.5f,.5f,.5f,1f);
		}
	}
	
	public void saveWithInput()
	{
		yesBtn.gameObject.SetActive(true);
		noBtn.gameObject.SetActive(true);
		inputFile.gameObject.SetActive(true);
		inputName.gameObject.SetActive(true);
		labelLevelName.gameObject.SetActive(true);
		labelCreatedBy.gameObject.SetActive(true);
		
		labelLevelName.text = TextManager.GetText("Level Name")+" :";
		labelCreatedBy.text = TextManager.GetText("Created By")+" :";
		
		saveBtn.gameObject.SetActive(false);
		saveAsBtn.gameObject.SetActive(false);
	}
	
	public bool SaveNewLevel()
	{
		// The pattern matches when the text contains at least one ASCII letter or digit anywhere,
		// so " -a- " passes and "---" fails.
		System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(@"[a-zA-Z0-9]");
		// A blank author becomes "Anonymous" before the check, so an empty author never fails it.
		if(userName.Trim() == string.Empty)
			userName = "Anonymous";
		
		if(fileName.Trim() == string.Empty || !rg.IsMatch(fileName.Trim()) || !rg.IsMatch(userName.Trim()))
		{
			EditorManager.Instance.PanelDialog.valueIncorrect();
			EditorManager.Instance.PanelDialog.show(true,false);			
			return false;
		}
		
		// The existence check uses fileName as typed, without trimming, and the level is stored
		// under that same untrimmed name.
		if(PrefManager.Instance.fileExist(fileName))
		{
			EditorManager.Instance.PanelDialog.alreadyExist();
			EditorManager.Instance.PanelDialog.show(true,false);
			return false;
		}
		
		LevelNfo levelNfo  = new LevelNfo();
		
		// The id is the local time written as year, month, day, hour, minute and second, with each
		// part below 10 given a leading zero (month 3 becomes "03"), followed by the milliseconds.
		System.DateTime dt = System.DateTime.Now;
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		
		sb.Append(dt.Year);
		if(dt.Month < 10)
			sb.Append("0");
		sb.Append(dt.Month);
		if(dt.Day < 10)
			sb.Append("0");
		sb.Append(dt.Day);
		if(dt.Hour < 10)
			sb.Append("0");
		sb.Append(dt.Hour);
		if(dt.Minute < 10)
			sb.Append("0");
		sb.Append(dt.Minute);
		if(dt.Second < 10)
			sb.Append("0");
		sb.Append(dt.Second);
		sb.Append(Common.int2String000(dt.Millisecond));
		
		levelNfo.idDevice = PrefManager.Instance.getIdDevice();
		levelNfo.idLvl = sb.ToString();
		levelNfo.levelName = fileName;
		levelNfo.userName = userName;
		levelNfo.leveltxt = SaveManager.Instance.levelToText();
		PrefManager.Instance.saveNewFile(levelNfo);
		// The new level becomes current, so later SaveLevel calls overwrite it instead of creating
		// another file.
		GlobalVars.Instance.currentLevel = levelNfo;
		
		return true;
	}
	
	public bool SaveLevel()
	{
		// With no current level nothing is written and false is returned.
		if(GlobalVars.Instance.currentLevel == null) 
			return false;
	
		GlobalVars.Instance.currentLevel.leveltxt = SaveManager.Instance.levelToText();
		PrefManager.Instance.saveFile(GlobalVars.Instance.currentLevel);
		return true;
	}  
	
	
	public void testLevel()
	{
		LevelNfo levelNfo  = new LevelNfo();		
		levelNfo.leveltxt = SaveManager.Instance.levelToText();
		// The level to test is passed to the next scene through GlobalVars.tmp, not saved to a
		// file.
		GlobalVars.Instance.tmp = levelNfo;
		StartCoroutine(sceneTest());			
	}
	
	IEnumerator sceneTest()
	{				
		// Waits 0.1 seconds before starting the asynchronous scene load.
		yield return new WaitForSeconds(0.1f);
		Application.LoadLevelAsync("SceneTestEditor");
	}
	
	//----------------
	//	Events methods
	//----------------
	
	void OnSubmitFile (string text) 
	{
		// Submit handlers for the two inputs; SaveNewLevel reads the values they store.
		fileName = text;
	}
	void OnSubmitUser (string text) 
	{
		userName = text;
	}
}
