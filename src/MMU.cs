/*
 * Holds the inspector-configured lists of ads, in-app products, achievements and leaderboards,
 * plus a scene singleton that routes game calls to the Android plugin. Each feature area has a
 * public flag, and most public methods of that area return early when the flag is off. Awake
 * initializes the plugin core, then sets up the enabled areas. Purchase results arrive either as
 * "type/identifier" strings or as direct calls. They are raised through InAppTransaction, and
 * selfInAppTransaction writes them into the persisted paid state of the matching InApp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region Pub
[Serializable]
public class Pub
{
	public string	identifier;
	public bool		isiPad = false;
	public AdType	type;
	public AdPos	posX;
	public AdPos	posY;
}
#endregion

#region PubAndroid
/// <summary>
/// One ad slot. Awake passes posX and posY combined with | as a single AdPos, and initPub registers
/// the slot only on the matching device type.
/// </summary>
[Serializable]
public class PubAndroid
{
	public PubChooser.DeviceType device;
	public string	identifier;
	public AdProvider provider;
	public AdType	type;
	public AdPos	posX;
	public AdPos	posY;
}
#endregion

#region InApp
/// <summary>
/// Purchase state is not kept in this object: paid reads and writes SecurePrefs under identifier,
/// with 1 meaning paid.
/// </summary>
[Serializable]
public class InApp
{
	public string identifier;
	public string price;
	public bool consumable = false;
	
	#region listener
	/// <summary>
	/// Starts as an empty delegate, so raising it with no subscribers does not throw.
	/// </summary>
	public event System.Action<bool> onchange = delegate {};
	#endregion

	#region accesseur
	public bool paid	
	{ 
		get { return SecurePrefs.GetInt(identifier, 0) == 1; }
		// Every assignment also raises onchange, even when the stored value does not change.
		set { SecurePrefs.SetInt(identifier, (value) ? 1 : 0); onchange(value); }
	}
	#endregion

	/// <summary>
	/// Raises onchange without touching storage. selfInAppTransaction calls it right after setting
	/// paid, so listeners are notified twice.
	/// </summary>
	public void changed(bool b)
	{
		Debug.Log("inapp changed : " + identifier + " " + b);
		onchange(b);
	}
}
#endregion

#region Achievement
[Serializable]
public class Achievement
{
	public string idIOS;
	public string idAndroid;
}
#endregion

#region Leaderboard
[Serializable]
public class Leaderboard
{
	public string idIOS;
	public string idAndroid;
}
#endregion

public class PluginScript : MonoBehaviour
{
	#region Activation
	/// <summary>
	/// Feature switches set in the inspector. Awake reads them for setup, and the gated methods
	/// read them on each call, so changing one later affects those methods but does not rerun
	/// setup.
	/// </summary>
	public bool zalrivia = false;
	public bool inApp  = false;
	public bool tracker = false;
	public bool gameCenter = false;
	public bool pub = false;
	public bool testInapp = false;
	public bool cloud = false;
	#endregion
	
	#region Identifiant
	public string idenTrackerIOS;
	public string idenTrackerAndroid;
	public string idApp;
	#endregion
	
	#region Listes IN-APP, PUB, LEADERBOARD, ACHIEVEMENT
	public List<InApp> listInApp = new List<InApp>();
	public List<Pub> listPub = new List<Pub>();
	public List<PubAndroid> listPubAndroid = new List<PubAndroid>();
	public List<Achievement> listAchievements = new List<Achievement>();
	public List<Leaderboard> listLeaderboards = new List<Leaderboard>();
	#endregion
	
	#region Callbacks
	/// <summary>
	/// Pending saveImageInAlbum request, kept until OnFinishSaveImageInAlbum answers it. A new
	/// request replaces an unanswered one.
	/// </summary>
	private GameObject targetSIA;
	private string callbackSIA;
	private string pathSIA;
	#endregion

	#region GooglePlay, GooglePlayGames
	public string GoogleApplicationId;
	public bool GooglePlayGamesLogged;
	#endregion

	#region Miniliens
	string googl = "http://goo.gl/Dtge7";
	string miniSite = "http://m.gamestudio.example/BubbleBlastRescue/";
	#endregion

	#region GooglePlayGames event
	public System.Action GPGSLoginSuccess = delegate {};
	public System.Action GPGSLoginFail = delegate {};
	#endregion

	#region InApp event
	/// <summary>
	/// Default empty delegates keep these events non-null, so the null checks before raising them
	/// always pass. Awake adds selfInAppTransaction to InAppTransaction.
	/// </summary>
	public event System.Action<bool, InAppType, string> InAppTransaction = delegate {};
	public event System.Action<string, string> InAppPrice = delegate {};
	#endregion
	
	#region Singleton
	static PluginScript instance = null;
	public delegate void PluginCloudDelegate(string keyvalue);
	public delegate void PluginFinishCloudDelegate();

	/// <summary>
	/// These events have no default delegate, so changeCloudValue and finishChangeCloud must check
	/// for null.
	/// </summary>
	public event PluginCloudDelegate CloudChange;
	public event PluginFinishCloudDelegate CloudFinish;
	#endregion

	public float dpi()
	{
		return AndroidPlugin.Core.dpi(160);
	}
	
	/// <summary>
	/// Searches the scene when Awake has not yet stored an instance, and returns null if no
	/// PluginScript exists.
	/// </summary>
	public static PluginScript Instance
	{
		get
		{		
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(PluginScript)) as PluginScript;
			}
			return instance;
		}	
	}
	
	/// <summary>
	/// The plugin core is initialized before any area is set up, because each setup step calls into
	/// it. A duplicate is destroyed together with its GameObject, leaving the first instance, which
	/// is kept across scene loads.
	/// </summary>
	void Awake()
	{		
		InAppTransaction += selfInAppTransaction;

		if(instance != null && instance != this)
		{
			Destroy(this);
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(this);

		AndroidPlugin.Core.Initialize(new MyEventHandler());
		setDebug(false);

		if(zalrivia)
		{
			initZalriVia();
		}

		if(tracker)
		{
			initTracker(idenTrackerAndroid);
		}

		if(gameCenter)
		{
			initGameCenter();
		}

		if(inApp)
		{
			// The product is registered lowercased to match the lowercased id that showBuyFeature
			// purchases. The restore runs only when PrefsManager requests it and is then marked
			// done.
			Debug.Log("add product " + MyInApp.androidInAppPurchaseName.ToLower());
			AndroidPlugin.Inapp.addProduct(MyInApp.androidInAppPurchaseName.ToLower());
			MyInApp.Instance.InitInApp();
			if(PrefsManager.Instance.isStartRestore())
			{
				restorePurchases();
				PrefsManager.Instance.restoredAtStart();
			}
		}
		
		if(pub)
		{
			AndroidPlugin.Adskit.UseHeader = true;
			foreach(PubAndroid pubAndroid in listPubAndroid)
			{
				initPub(pubAndroid.identifier, pubAndroid.type, pubAndroid.posX | pubAndroid.posY, pubAndroid.provider, pubAndroid.device);
			}
		}

 		if(string.IsNullOrEmpty(idApp))
			Debug.LogWarning("idApp vide, le ask4rate ne fonctionnera pas");

		changeDefaultPub(0);
	}

	public void openItunes(string s)
	{
		Application.OpenURL(s);
	}
	
	#region SetDebug
	public void setDebug(bool value)
	{
		AndroidPlugin.Core.DEBUG = value;
	}
	#endregion
	
	#region MagmaULT
	public void initMagmaUtils()
	{

	}
	#endregion
	
	#region Zalrivia
	public void initZalriVia()
	{
		if(!zalrivia)
			return;
	}
	
	public void showMoreGames()
	{
		if(!zalrivia)
			return;
		AndroidPlugin.Zalrivia.showMoreGames();
	}
	
	public void showOtherGames()
	{
		if(!zalrivia)
			return;
		AndroidPlugin.Zalrivia.showOtherGames();
	}
	
	public void showNews()
	{
		if(!zalrivia)
			return;
		AndroidPlugin.Zalrivia.showNews();
	}
	
	public void showPromo()
	{
		if(!zalrivia)
			return;
	}
	
	public void startAsk4Rate()
	{
		AndroidPlugin.Zalrivia.startAsk4Rate();
	}
	
	public void rate()
	{
		AndroidPlugin.Core.showGooglePlayGamePage();
	}
	
	public void showAsk4Rate()
	{
		AndroidPlugin.Zalrivia.showAsk4Rate();
	}
	#endregion
	
	#region Pub
	/// <summary>
	/// Compares this device's type with the slot's and adds the ad view only on a match, so
	/// listPubAndroid can hold slots for several device types.
	/// </summary>
	public void initPub(string adKey, AdType adType, AdPos adPos, AdProvider provider, PubChooser.DeviceType device)
	{
		if(!pub)
			return;

		PubChooser.DeviceType dev = PubChooser.getDeviceType();
		if(dev == device)
			AndroidPlugin.Adskit.addAdView(adKey, provider, adType, adPos);
		
	}

	public void movePub(AdPos adPos)
	{
		if(!pub)
			return;
	}
	
	public void showPub(int idPub)
	{
		if(!pub)
			return;
		AndroidPlugin.Adskit.showAds(idPub);
	}
	
	/// <summary>
	/// Hides ad indexes 0 through listPubAndroid.Count - 1, one per configured slot.
	/// </summary>
	public void hidePub()
	{
		if(!pub)
			return;
		for(int i = 0; i < listPubAndroid.Count; i++)
		{
			AndroidPlugin.Adskit.hideAds(i);
		}
	}
	
	public void changeDefaultPub(int idPub)
	{
		if(!pub)
			return;
	}
	#endregion
	
	#region Tracker
	public void initTracker(string idTracker)
	{
		if(!tracker)
			return;
	}
	
	public void track(string track)
	{
		if(!tracker)
			return;

		AndroidPlugin.Analytics.trackAndDispatch(track);
	}
	#endregion
	
	#region GameCenter
	public void initGameCenter()
	{
		if(!gameCenter)
			return;
		GameCenterManager.Instance.Init();
	}
	
	public void resetAchievement()
	{
		if(!gameCenter)
			return;
	}
	
	/// <summary>
	/// Anything under 100 percent is dropped, so the service receives only unlocks and never
	/// partial progress.
	/// </summary>
	public void submitAchievement(string idAchievement, int percent)
	{									
		if(!gameCenter)
			return;
				
		if(percent >= 100)
		{
			AndroidPlugin.GameServices.Achievements.unlock(idAchievement);
		}
	}
	
	/// <summary>
	/// idAchievement indexes listAchievements, and the entry's Android id is the one unlocked.
	/// </summary>
	public void submitAchievement(int idAchievement, int percent)
	{
		if(!gameCenter)
			return;
				
		if(percent >= 100)
		{
			AndroidPlugin.GameServices.Achievements.unlock(listAchievements[idAchievement].idAndroid);
		}
	}
	
	public void submitIncrementAchievement(string idAchievement, int incr)
	{
		
		if(!gameCenter)
			return;
		
		// Increments are sent only while signed in; otherwise this call drops them.
		if(AndroidPlugin.GameServices.isSignedIn())
			AndroidPlugin.GameServices.Achievements.increment(idAchievement, incr);
	}

	public void submitScore(string idLeaderboard, int score)
	{
		if(!gameCenter)
			return;

		AndroidPlugin.GameServices.Leaderboards.submitScore(idLeaderboard, score);
	}

	public void submitScore(int idLeaderboard, int score)
	{
		if(!gameCenter)
			return;

		AndroidPlugin.GameServices.Leaderboards.submitScore(listLeaderboards[idLeaderboard].idAndroid, score);
	}
	
	public void showLeaderboardAchievements()
	{
		if(!gameCenter)
			return;
	}
	
	public void showAchievements()
	{
		AndroidPlugin.GameServices.Achievements.show();
	}
	
	/// <summary>
	/// With one configured board, that board opens directly; with more than one, the plugin shows
	/// the full list.
	/// </summary>
	public void showLeaderboards()
	{
		if(listLeaderboards.Count <= 1)
			AndroidPlugin.GameServices.Leaderboards.show( listLeaderboards[0].idAndroid );
		else
			AndroidPlugin.GameServices.Leaderboards.showAll();
	}

	public bool isSignedIn()
	{
		return AndroidPlugin.GameServices.isSignedIn();
	}

	public void GPGSLogin()
	{
		AndroidPlugin.GameServices.signIn();
	}

	/// <summary>
	/// Raises GPGSLoginFail after signing out, so listeners update as if login had failed.
	/// </summary>
	public void GPGSLogout()
	{
		AndroidPlugin.GameServices.signOut();
		GPGSLoginFail();
	}

	public bool isGameCenterAvailable()
	{
		if(!gameCenter)
			return false;
		return false;
	}
	
	#endregion
	
	#region InApp
	public void initInApp()
	{
		if(!inApp)
			return;
	}

	public void addInApp(string inAppIden)
	{
		if(!inApp)
			return;
	}

	public void startInApp()
	{
		if(!inApp)
			return;
	}

	public void retrieveInfoInApp()
	{
		if(!inApp)
			return;
	}

	public void showBuyFeature(string featureID, string title, string desc, string developerPayload )
	{
		if(!inApp)
			return;

		Debug.Log("showBuyFeature(" + featureID.ToLower() + ");");
		AndroidPlugin.Inapp.purchaseItem(featureID.ToLower(), developerPayload);
	}

	public void restorePurchases()
	{
		if(!inApp)
			return;

		AndroidPlugin.Inapp.loadPurchaseDetails();
	}
	#endregion

	#region Facebook
	public void showFacebook()
	{
		if(AndroidPlugin.Core.HasFacebookApp())
			Application.OpenURL("fb://page/100000000000000");
		else
			Application.OpenURL("http://www.facebook.com/100000000000000");
	}
	#endregion

	#region Share
	public void showAskShare(string msg)
	{

	}
	#endregion

	#region SHARE
	public void share(string msg)
	{
		AndroidPlugin.Core.share(msg, "Bubble Blast Rescue", "Bubble Blast Rescue", miniSite);
	}
	#endregion
	
	#region about
	public void showAbout(string title, string html)
	{

	}
	#endregion

	#region saveImageInAlbum
	public void saveImageInAlbum(string path, GameObject target, string callback)
	{
		targetSIA = target;
		callbackSIA = callback;
		pathSIA = path;
	}
	
	/// <summary>
	/// Sends pathSIA to the stored callback, not the received string, then clears the target so a
	/// repeated finish message does nothing.
	/// </summary>
	void OnFinishSaveImageInAlbum(string n)
	{
		if(targetSIA != null)
			targetSIA.SendMessage(callbackSIA, pathSIA, SendMessageOptions.DontRequireReceiver);
		targetSIA = null;
	}
	#endregion

	#region showWeb
	public void showWeb(string title, string url)
	{
		
	}
	#endregion
	
	#region iCloud
	public void initCloud()
	{
		if(!cloud)
			return;
	}
	
	public void saveBoolForCloud(string key, bool val)
	{
		if(!cloud)
			return;
	}
	
	public void saveIntForCloud(string key, int val)
	{
		if(!cloud)
			return;
	}

	public void saveStringForCloud(string key, string val)
	{
		if(!cloud)
			return;
	}
	
	public void saveBytesForCloud(string key, byte[] data, int length)
	{
		if(!cloud)
			return;
	}

	#endregion



	public string getPName()
	{
		return string.Empty;
	}

	/// <summary>
	/// Matches identifiers case-insensitively and updates every matching InApp. Because &amp;&amp;
	/// binds tighter than ||, a restore marks the item paid even when buy is false. buy with
	/// InAppBuyed marks it paid, buy with any other type marks it unpaid, and a non-restore with
	/// buy false leaves it unchanged.
	/// </summary>
	void selfInAppTransaction(bool buy, InAppType ty, string identifier)
	{
		foreach(InApp inapp in listInApp)
		{
			if(inapp.identifier.ToLower().Equals(identifier.ToLower()))
			{
				if(buy && ty == InAppType.InAppBuyed || ty == InAppType.InAppRestored)
				{
					inapp.paid = true;
					inapp.changed(true);
				}
				else if(buy)
				{
					inapp.paid = false;
					inapp.changed(false);
				}
			}
		}
	}

	/// <summary>
	/// Expects "type/identifier" with a numeric type: "2/coins" gives (InAppType)2 and "coins".
	/// Text after a second '/' is dropped. A missing '/' throws IndexOutOfRangeException, and a
	/// non-numeric type throws FormatException.
	/// </summary>
	public void getTypeInApp(string str, out InAppType type, out string identifier)
	{
		string[] t = str.Split(new char[]{'/'});
		type = (InAppType)int.Parse(t[0]);
		identifier = t[1];
	}

	/// <summary>
	/// Parses the message and raises InAppTransaction with buy true; transactionNok does the same
	/// with buy false.
	/// </summary>
	public void transactionOk(string idInApp)
	{
		if(InAppTransaction != null)
		{
			InAppType t;
			string id;
			getTypeInApp(idInApp, out t, out id);
			InAppTransaction(true, t, id);
		}
	}

	public void transactionNok(string idInApp)
	{
		if(InAppTransaction != null)
		{
			InAppType t;
			string id;
			getTypeInApp(idInApp, out t, out id);
			InAppTransaction(false, t, id);
		}
	}

	/// <summary>
	/// Raises the same event as transactionOk, but takes arguments that are already parsed.
	/// </summary>
	public void transaction(bool buy, InAppType type, string idInApp)
	{
		Debug.Log("transaction" + type + " " + idInApp + " " + buy);
		if(InAppTransaction != null)
			InAppTransaction(buy, type, idInApp);
	}

	public void retrievePrice(string idInApp, string price)
	{
		if(InAppPrice != null)
			InAppPrice(idInApp, price);
	}

	/// <summary>
	/// Case-insensitive lookup of the configured price, where the first match wins and null means
	/// no match. retrievePrice only raises an event and does not change these prices.
	/// </summary>
	public string getPrice(string idInApp)
	{
		foreach(InApp inapp in listInApp)
		{
			if(inapp.identifier.ToLower() == idInApp.ToLower())
			{
				return inapp.price;
			}
		}
		return null;
	}

	/// <summary>
	/// On resume (pauseStatus false), calls initGameCenter again. That reaches
	/// GameCenterManager.Init, which reloads achievements only until they have been seeded.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if(!pauseStatus)
		{
			initGameCenter();
		}
	}

	public void changeCloudValue(string keyvalue)
	{
		if(CloudChange != null)
			CloudChange(keyvalue);
	}

	/// <summary>
	/// The key is ignored; listeners learn only that the update finished.
	/// </summary>
	public void finishChangeCloud(string keyvalue)
	{
		if(CloudFinish != null)
			CloudFinish();
	}

	public void Zalrivia_AppOfTheDayReady(string key)
	{
		// Uses Unity's object bool test, so a destroyed instance is skipped as well as a missing
		// one.
		if(AppOfTheDayU5.Instance)
			AppOfTheDayU5.Instance.AppOfTheDayReady(key);
	}

}
