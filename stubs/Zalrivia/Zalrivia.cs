// Stand-in for the maker's cross-promotion SDK (more-games and news lists, app of the day, promo dialog).
// The SDK's catalogue (downloaded from its maker's server in the real SDK) and its panel prefabs are given by
// the host. Opening a list lays it out, tells the scene "ZALRIVIAListOpen" and fills it; closing destroys it
// and tells "ZALRIVIAListClose". A download opens the item's url.
using System.Collections.Generic;
using UnityEngine;

public class ZalriviaApp
{
	public string title, descr, date, url, pname, icon;
}

public class zalrivia : MonoBehaviour
{
	static zalrivia instance;

	public static zalrivia Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("zalriviaManager").AddComponent<zalrivia>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	public List<ZalriviaApp> moreGames = new List<ZalriviaApp>(), news = new List<ZalriviaApp>();
	public GameObject moreGamesList, newsList, promoDialog; // the SDK's prefabs
	public ZalriviaUIRoot uirootZalrivia;
	internal GameObject open; // the open list or dialog
	string dialogUrl; // the app shown by the promo dialog

	static void Broadcast(string message)
	{
		foreach (GameObject go in (GameObject[])FindObjectsOfType(typeof(GameObject)))
			if (go.transform.parent == null)
				go.BroadcastMessage(message, null, SendMessageOptions.DontRequireReceiver);
	}

	public void checkUIRoot()
	{
		if (uirootZalrivia == null)
			uirootZalrivia = new ZalriviaUIRoot();
	}

	void Open(GameObject template)
	{
		closeZALRIVIAItem();
		open = Instantiate(template);
	}

	void ShowList(GameObject template)
	{
		Open(template);
		open.SendMessage("ZALRIVIA_ResizeMeImFamous");
		Broadcast("ZALRIVIAListOpen");
		open.SendMessage("ZALRIVIA_JsonApiLoaded"); // the catalogue is at hand
	}

	public void showMoreGames() { Debug.Log("[zalrivia] showMoreGames"); ShowList(moreGamesList); }
	public void showNews() { Debug.Log("[zalrivia] showNews"); ShowList(newsList); }
	public void broadcastCloseList() { Broadcast("ZALRIVIAListClose"); }
	public void clean(bool all) { Debug.Log("[zalrivia] clean"); }

	public void closeZALRIVIAItem()
	{
		if (open != null)
			Destroy(open);
	}

	// The promo dialog shows the app of the day, if one is ready.
	public void onClickAppofDay()
	{
		Debug.Log("[zalrivia] onClickAppofDay");
		dialogUrl = AppOfTheDayU5.Instance ? AppOfTheDayU5.Instance.key : null;
		if (!string.IsNullOrEmpty(dialogUrl))
			Open(promoDialog);
	}

	public void DialogDownload() { Application.OpenURL(dialogUrl); }
	public void newsDownload(ZALRIVIANewsItem item) { Application.OpenURL(item.url); }
	public void moreGamesDownload(ZALRIVIAMoreGameItem item) { Application.OpenURL(item.url); }
}

// The SDK's UI root: fills the open list, one item (cloned from the inactive "Item" under PanelItems) an app.
public class ZalriviaUIRoot
{
	static T Item<T>(UIPanel panel) where T : Component
	{
		GameObject template = panel.transform.Find("Item").gameObject;
		var item = Object.Instantiate(template);
		item.transform.parent = template.transform.parent;
		item.SetActive(true);
		return item.GetComponent<T>();
	}

	public void DisplayNews()
	{
		List<ZalriviaApp> apps = zalrivia.Instance.news;
		UIPanel panel = zalrivia.Instance.open.GetComponent<ZALRIVIANewsBase>().PanelItems;
		for (int i = 0; i < apps.Count; i++)
		{
			var item = Item<ZALRIVIANewsItem>(panel);
			item.title.text = apps[i].title; item.descr.text = apps[i].descr; item.date.text = apps[i].date;
			item.id = i; item.url = apps[i].url; item.pname = apps[i].pname;
			ZALRIVIAImgCacheManager.Instance.getImage(apps[i].icon, item.icone);
		}
	}

	public void DisplayMoreGames()
	{
		List<ZalriviaApp> apps = zalrivia.Instance.moreGames;
		UIPanel panel = zalrivia.Instance.open.GetComponent<ZALRIVIAMoreGamesBase>().PanelItems;
		for (int i = 0; i < apps.Count; i++)
		{
			var item = Item<ZALRIVIAMoreGameItem>(panel);
			item.title.text = apps[i].title; item.descr.text = apps[i].descr; item.date.text = apps[i].date;
			item.id = i; item.url = apps[i].url; item.pname = apps[i].pname;
			ZALRIVIAImgCacheManager.Instance.getImage(apps[i].icon, item.icone);
		}
	}
}

// The app-of-the-day button's component: the plugin tells it which app is ready (its key is the app's url).
public class AppOfTheDayU5 : MonoBehaviour
{
	static AppOfTheDayU5 instance;
	public string key;

	public static AppOfTheDayU5 Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType(typeof(AppOfTheDayU5)) as AppOfTheDayU5;
			return instance;
		}
	}

	public void AppOfTheDayReady(string key)
	{
		Debug.Log("[zalrivia] AppOfTheDayReady " + key);
		this.key = key;
	}
}
