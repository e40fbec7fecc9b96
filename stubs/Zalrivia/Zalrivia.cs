// Stand-in for the maker's cross-promotion SDK (more-games and news lists, app of the day).
// Opening a list tells the scene "ZALRIVIAListOpen", closing it "ZALRIVIAListClose"; a download opens the item's url.
using UnityEngine;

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

	public ZalriviaUIRoot uirootZalrivia;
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

	public void showMoreGames() { Debug.Log("[zalrivia] showMoreGames"); Broadcast("ZALRIVIAListOpen"); }
	public void showNews() { Debug.Log("[zalrivia] showNews"); Broadcast("ZALRIVIAListOpen"); }
	public void broadcastCloseList() { Broadcast("ZALRIVIAListClose"); }
	public void clean(bool all) { Debug.Log("[zalrivia] clean"); }
	public void closeZALRIVIAItem() { Debug.Log("[zalrivia] closeZALRIVIAItem"); }

	// The promo dialog shows the app of the day, if one is ready.
	public void onClickAppofDay()
	{
		Debug.Log("[zalrivia] onClickAppofDay");
		dialogUrl = AppOfTheDayU5.Instance ? AppOfTheDayU5.Instance.key : null;
	}

	public void DialogDownload()
	{
		if (!string.IsNullOrEmpty(dialogUrl))
			Application.OpenURL(dialogUrl);
	}

	public void newsDownload(ZALRIVIANewsItem item) { Application.OpenURL(item.url); }
	public void moreGamesDownload(ZALRIVIAMoreGameItem item) { Application.OpenURL(item.url); }
}

// The SDK's UI root; its lists have no items here.
public class ZalriviaUIRoot
{
	public void DisplayNews() { Debug.Log("[zalrivia] DisplayNews"); }
	public void DisplayMoreGames() { Debug.Log("[zalrivia] DisplayMoreGames"); }
}

// The app-of-the-day button's component: the plugin tells it which app is ready.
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
