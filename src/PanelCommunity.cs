/*
 * Shows community levels in four tabs that share one grid of rows. Favorites are read from
 * PrefManager each time they load. The popular, last-shared and validation lists are fetched over
 * the web, each by its own coroutine, and cached in its field; a later load reuses a cached list
 * unless it is empty. Start reads the tab saved in GlobalVars, highlights it and loads it. Every
 * load resizes one pool of ItemCommunity rows through generateList, fills the rows, and sets a
 * texture on the one material, itemIcon, that all rows share. btnChoosen decides whether a
 * finished fetch still draws into the grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelCommunity : MonoBehaviour {

	//----------------
	//	Variable
	//----------------
	
	private GlobalEnums.enumBtnCommunity _btnChoosen;
	/// <summary>
	/// Pool of row components parented under grid. After each generateList call its length equals
	/// the count of the list being drawn, and rows are reused from tab to tab rather than rebuilt.
	/// </summary>
	private List<ItemCommunity> itemsList;
	
	/// <summary>
	/// _favorites is overwritten on each loadFavorites. The three web lists stay null until their
	/// first fetch finishes, and an empty list makes the next load fetch again.
	/// </summary>
	private List<LevelNfo> _favorites = null;
	private List<LevelNfo> _populars = null;
	private List<LevelNfo> _lasts = null;
	private List<LevelNfo> _admin = null;
	
	//----------------
	//	UI components
	//----------------
	
	public GameObject ongletLast;
	public GameObject ongletfavor;
	public GameObject ongletpopular;
	public GameObject ongletAdmin;
	public GameObject PrefabItemCommunity;
	public UIGrid grid;
	public GameObject loading;
	public GameObject nothing;
	public GameObject checkInternet;
	
	//----------------
	//	Materials
	//----------------
	
	private Material itemIcon;
	
	//----------------
	//	Accesseurs
	//----------------
	
	public GlobalEnums.enumBtnCommunity btnChoosen
	{
		get { return _btnChoosen;}
		set{_btnChoosen = value;}
	}
	
	/// <summary>
	/// Read-only views of the cached lists; each is null until its tab has loaded once.
	/// </summary>
	public List<LevelNfo> favorites
	{
		get { return _favorites;}
	}
	public List<LevelNfo> populars
	{
		get { return _populars;}
	}
	public List<LevelNfo> lasts
	{
		get { return _lasts;}
	}
	public List<LevelNfo> admin
	{
		get { return _admin;}
	}
	
	void Start () 
	{		
		// The Admin tab starts hidden, and resetBtnColor recolors it only while it is active. If
		// the saved tab is Admin, it is still highlighted and loaded below.
		ongletAdmin.SetActive(false);
		
		btnChoosen = GlobalVars.Instance.lastBtnCommunityClicked;
		// The selected tab gets the highlight color (0, 189/255, 1); resetBtnColor puts back the
		// plain color (0, 195/255, 55/255).
		switch(GlobalVars.Instance.lastBtnCommunityClicked)
		{
		case GlobalEnums.enumBtnCommunity.Last :
			ongletLast.GetComponentInChildren<UISprite>().color = new Color(0,189/255f,1f);
			loadLast();
			break;
		case GlobalEnums.enumBtnCommunity.Favor :
			ongletfavor.GetComponentInChildren<UISprite>().color = new Color(0,189/255f,1f);
			loadFavorites();
			break;
		case GlobalEnums.enumBtnCommunity.Popular :
			ongletpopular.GetComponentInChildren<UISprite>().color = new Color(0,189/255f,1f);
			loadPopular();
			break;	
		case GlobalEnums.enumBtnCommunity.Admin :
			ongletAdmin.GetComponentInChildren<UISprite>().color = new Color(0,189/255f,1f);
			loadAdmin();
			break;
		}
	}
	
	void Update () 
	{
		
	}
	
	/// <summary>
	/// Gives every visible tab the unselected color; a hidden Admin tab is skipped.
	/// </summary>
	public void resetBtnColor()
	{
		ongletLast.GetComponentInChildren<UISprite>().color = new Color(0,195/255f,55/255f);
		ongletfavor.GetComponentInChildren<UISprite>().color = new Color(0,195/255f,55/255f);
		ongletpopular.GetComponentInChildren<UISprite>().color = new Color(0,195/255f,55/255f);
		if(ongletAdmin.activeSelf)
			ongletAdmin.GetComponentInChildren<UISprite>().color = new Color(0,195/255f,55/255f);
	}
	
	/// <summary>
	/// Runs synchronously and does not set btnChoosen, unlike loadAdmin.
	/// </summary>
	public void loadFavorites()
	{		
		nothing.SetActive(false);
		checkInternet.SetActive(false);
		loading.SetActive(false);
		grid.gameObject.SetActive(true);
		
		// Read again on every call, so an entry removed by DestroyItem disappears once this
		// reloads.
		_favorites = (PrefManager.Instance.getFavorites());
		if(_favorites == null || _favorites.Count == 0)
		{
			nothing.SetActive(true);
			// With no favorites the pool is shrunk to zero rows, or created empty on the first
			// call, so rows from another tab do not stay visible.
			generateList(0);
		}
		else 
		{			
			generateList(_favorites.Count);
			
			// The first row's material is taken once and kept. Because every row is given this
			// same material, setting its mainTexture changes the icon on all rows at once.
			if(itemIcon == null)
				itemIcon = itemsList[0].texture.material;
			
			itemIcon.mainTexture = itemsList[0].fav;
			
			for(int i =0;i<_favorites.Count;i++)
			{ 
				itemsList[i].labelLvlName.text = _favorites[i].levelName;
				// Fills the localized template "by %1s" with the author, e.g. user "player1" gives
				// "by player1".
				itemsList[i].labelUserName.text = TextManager.GetText("by %1s").Replace("%1s",_favorites[i].userName);
				itemsList[i].btn = GlobalEnums.enumBtnCommunity.Favor;
				itemsList[i].index = i;
				itemsList[i].texture.material = itemIcon;
				// Favorite icons are scaled to 92 and the other tabs to 128. Only favorite rows
				// show the cross, and index records each row's position in the list it was drawn
				// from.
				itemsList[i].texture.transform.localScale = new Vector3(92f,92f,1f);
				itemsList[i].cross.gameObject.SetActive(true);
			}
		}
	}
	
	public void loadPopular()
	{		
		// Draws only if btnChoosen is already Popular when the fetch ends, so the caller sets it
		// first.
		StartCoroutine(loadPopularWeb());
	}
	
	IEnumerator loadPopularWeb()
	{
		nothing.SetActive(false);
		checkInternet.SetActive(false);
		loading.SetActive(false);
		// Records a failed request so that an empty list shows "check internet" rather than
		// "nothing".
		bool internetError = false;
		
		// Each fetch fills its own list and caches it only when done, so a fetch still running
		// leaves the cache empty for any other reader, and two fetches never fill the same list.
		if(_populars == null || _populars.Count == 0)
		{
			grid.gameObject.SetActive(false);
			loading.SetActive(true);
			List<LevelNfo> fetched = new List<LevelNfo>();
			// The enum value's name is sent as the type query parameter, e.g. urlApi +
			// "?type=getPopularLevels".
			WWW www = new WWW(GlobalVars.Instance.urlApi+"?type="+GlobalEnums.enumApiType.getPopularLevels.ToString());
			// Suspends the coroutine until the request has finished or failed.
			yield return www;
			
			// On a network error the grid stays hidden until the tab check below shows it again.
			// The "check internet" message, shown there, replaces the "nothing" message.
			if(!www.isDone || string.IsNullOrEmpty(www.error)==false)
			{
				internetError = true;
			}
			else
			{
				// One level per line and four ';'-separated fields: user, level name, id and level
				// text, where '@' stands for a newline. For example "player1;Tower;42;ab@cd" gives
				// leveltxt "ab\ncd". Empty lines, such as the one after a trailing newline, are
				// skipped.
				string[] data = www.text.Split("\n".ToCharArray());
				for(int i=0;i<data.Length;i++)
				{
					if(string.IsNullOrEmpty(data[i]))
						continue;
					LevelNfo newLevel = new LevelNfo();
					string[] infoData = data[i].Split(";".ToCharArray());
					newLevel.userName = infoData[0];
					newLevel.levelName = infoData[1];
					newLevel.idLvl = infoData[2];
					newLevel.leveltxt = infoData[3].Replace("@","\n");
					fetched.Add(newLevel);
				}
			}
			// After an error fetched is still empty, so the cache holds an empty list and the next
			// load requests again.
			_populars = fetched;
			loading.SetActive(false);
		}
		
		// The user may switch tabs while the request is pending. The results are then cached but
		// only drawn, like the internet error, if this tab is still the chosen one.
		if( btnChoosen == GlobalEnums.enumBtnCommunity.Popular)
		{			
			grid.gameObject.SetActive(true);
			// An empty result leaves zero rows and shows exactly one message: "check internet"
			// after a failed request, "nothing" otherwise.
			if(_populars.Count == 0)
			{
				generateList(0);
				if(!internetError)
				{
					nothing.SetActive(true);
				}
				checkInternet.SetActive(internetError);
			}
			else
			{				
				generateList(_populars.Count);
				
				if(itemIcon == null)
					itemIcon = itemsList[0].texture.material;
				// The popular texture is taken from the first row and applied through the shared
				// material.
				itemIcon.mainTexture = itemsList[0].popular;
				
				for(int i =0;i<_populars.Count;i++)
				{
					// Rows are numbered from 1, e.g. the first entry reads "1. Tower".
					itemsList[i].labelLvlName.text = (i+1).ToString()+". "+_populars[i].levelName;
					itemsList[i].labelUserName.text = TextManager.GetText("by %1s").Replace("%1s",_populars[i].userName);
					itemsList[i].btn = GlobalEnums.enumBtnCommunity.Popular;
					itemsList[i].index = i;
					itemsList[i].texture.material = itemIcon;
					itemsList[i].texture.transform.localScale = new Vector3(128f,128f,1f);
					itemsList[i].cross.gameObject.SetActive(false);
				}
			}
		}
	}
	
	public void loadLast()
	{		
		// Same flow as loadPopularWeb; only the request type and the icon texture differ. It draws
		// only if btnChoosen is already Last.
		StartCoroutine(loadLastWeb());
	}
	
	IEnumerator loadLastWeb()
	{
		nothing.SetActive(false);
		checkInternet.SetActive(false);
		loading.SetActive(false);
		bool internetError = false;
		
		
		if(_lasts == null || _lasts.Count == 0)
		{
			loading.SetActive(true);
			grid.gameObject.SetActive(false);
			List<LevelNfo> fetched = new List<LevelNfo>();
			WWW www = new WWW(GlobalVars.Instance.urlApi+"?type="+GlobalEnums.enumApiType.getLastSharedLevels.ToString());
			yield return www;
			
			if(!www.isDone || string.IsNullOrEmpty(www.error)==false)
			{
				internetError =true;
			}
			else
			{
				string[] data = www.text.Split("\n".ToCharArray());
				for(int i=0;i<data.Length;i++)
				{
					if(string.IsNullOrEmpty(data[i]))
						continue;
					LevelNfo newLevel = new LevelNfo();
					string[] infoData = data[i].Split(";".ToCharArray());
					newLevel.userName = infoData[0];
					newLevel.levelName = infoData[1];
					newLevel.idLvl = infoData[2];
					newLevel.leveltxt = infoData[3].Replace("@","\n");
					fetched.Add(newLevel);
				}
			}
			_lasts = fetched;
			loading.SetActive(false);
		}
		
		if(	btnChoosen == GlobalEnums.enumBtnCommunity.Last)
		{
			grid.gameObject.SetActive(true);
			if(_lasts.Count == 0)
			{
				generateList(0);
				if(!internetError)
				{
					nothing.SetActive(true);
				}
				checkInternet.SetActive(internetError);
			}
			else 
			{
				generateList(_lasts.Count);
				
				if(itemIcon == null)
					itemIcon = itemsList[0].texture.material;
					// Despite its indentation, this line sits outside the if and runs on every
					// draw.
					itemIcon.mainTexture = itemsList[0].last;
				
				for(int i =0;i<_lasts.Count;i++)
				{
					itemsList[i].labelLvlName.text = (i+1).ToString()+". "+_lasts[i].levelName;
					itemsList[i].labelUserName.text = TextManager.GetText("by %1s").Replace("%1s",_lasts[i].userName);
					itemsList[i].btn = GlobalEnums.enumBtnCommunity.Last;
					itemsList[i].index = i;
					itemsList[i].texture.material = itemIcon;
					itemsList[i].texture.transform.localScale = new Vector3(128f,128f,1f);
					itemsList[i].cross.gameObject.SetActive(false);
				}
			}
		}
	}
	
	public void loadAdmin()
	{		
		// Unlike the other loads, this sets the chosen tab itself, so the fetched list is drawn
		// unless another tab is chosen before the request ends.
		btnChoosen = GlobalEnums.enumBtnCommunity.Admin;
		StartCoroutine(loadAdminWeb());
	}
	
	IEnumerator loadAdminWeb()
	{
		nothing.SetActive(false);
		checkInternet.SetActive(false);
		loading.SetActive(false);
		bool internetError = false;
		
		
		if(_admin == null || _admin.Count == 0)
		{
			loading.SetActive(true);
			grid.gameObject.SetActive(false);
			List<LevelNfo> fetched = new List<LevelNfo>();
			WWW www = new WWW(GlobalVars.Instance.urlApi+"?type="+GlobalEnums.enumApiType.getValidationList.ToString());
			yield return www;
			
			if(!www.isDone || string.IsNullOrEmpty(www.error)==false)
			{
				internetError =true;
			}
			else
			{
				string[] data = www.text.Split("\n".ToCharArray());
				for(int i=0;i<data.Length;i++)
				{
					if(string.IsNullOrEmpty(data[i]))
						continue;
					LevelNfo newLevel = new LevelNfo();
					string[] infoData = data[i].Split(";".ToCharArray());
					newLevel.userName = infoData[0];
					newLevel.levelName = infoData[1];
					newLevel.idLvl = infoData[2];
					newLevel.leveltxt = infoData[3].Replace("@","\n");
					fetched.Add(newLevel);
				}
			}
			_admin = fetched;
			loading.SetActive(false);
		}
		
		if(	btnChoosen == GlobalEnums.enumBtnCommunity.Admin)
		{
			grid.gameObject.SetActive(true);
			if(_admin.Count == 0)
			{
				generateList(0);
				if(!internetError)
				{
					nothing.SetActive(true);
				}
				checkInternet.SetActive(internetError);
			}
			else 
			{
				generateList(_admin.Count);
				
				if(itemIcon == null)
					itemIcon = itemsList[0].texture.material;
					// The validation list uses the same `last` texture and shows names without
					// rank numbers.
					itemIcon.mainTexture = itemsList[0].last;
				
				for(int i =0;i<_admin.Count;i++)
				{
					itemsList[i].labelLvlName.text = _admin[i].levelName;
					itemsList[i].labelUserName.text = TextManager.GetText("by %1s").Replace("%1s",_admin[i].userName);
					itemsList[i].btn = GlobalEnums.enumBtnCommunity.Admin;
					itemsList[i].index = i;
					itemsList[i].texture.material = itemIcon;
					itemsList[i].texture.transform.localScale = new Vector3(128f,128f,1f);
					itemsList[i].cross.gameObject.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Resizes the pool to length rows. The first call creates them all; later calls either remove
	/// rows from the end or append new ones. A new row gets the current itemIcon, which may still
	/// be null on the first call; callers then set the material on every row.
	/// </summary>
	void generateList(int length)
	{
		if(itemsList == null)
		{
			itemsList = new List<ItemCommunity>();
			for(int i=0;i<length;i++)
			{
				GameObject go = Instantiate(PrefabItemCommunity); 
				go.transform.parent = grid.transform;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = Vector3.zero;
				go.GetComponent<ItemCommunity>().texture.material = itemIcon;
				
				// Removes the UIPanel the prefab carries, leaving the row's widgets under the
				// grid's own UIPanel, whose clip range is set below.
				Destroy(go.GetComponent<UIPanel>());
				itemsList.Add(go.GetComponent<ItemCommunity>());
			}
			
		}
		else if(itemsList.Count > length )
		{
			// Runs Count − length times and removes the last row each time, e.g. 5 rows and length
			// 2 give 3 removals. RemoveAt takes effect at once, even though Destroy finishes the
			// object later in the frame.
			for(int i = itemsList.Count, j = length; j < i ; j++)
			{
				Destroy(itemsList[itemsList.Count-1].gameObject);
				itemsList.RemoveAt(itemsList.Count-1);
			}
			
		}
		else if(itemsList.Count < length)
		{
			for(int i = itemsList.Count; i < length ; i++)
			{
				GameObject go = Instantiate(PrefabItemCommunity); 
				go.transform.parent = grid.transform;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = Vector3.zero;
				go.GetComponent<ItemCommunity>().texture.material = itemIcon;
				
				Destroy(go.GetComponent<UIPanel>());
				itemsList.Add(go.GetComponent<ItemCommunity>());
			}
		}
		
		// The grid lays its rows out again, the y offset is reset to scroll back to the top, and
		// the clip area is set to 750 by 700 around the panel origin.
		grid.repositionNow = true;
		grid.transform.localPosition = new Vector3(grid.transform.localPosition.x,0,grid.transform.localPosition.z);
		grid.GetComponent<UIPanel>().clipRange = new Vector4(0f,0f,750,700);
	}
	
	/// <summary>
	/// The favorite is removed by its level name, not by its position. The list is then read again
	/// and the rows redrawn.
	/// </summary>
	public void DestroyItem(int index)
	{			
		if(_favorites.Count < index )
			return;
		
		PrefManager.Instance.deleteFavorite(_favorites[index].levelName);
		loadFavorites();
	}
}
