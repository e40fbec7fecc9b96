using AndroidPlugin;
using UnityEngine;

public class MyInApp
{
	/// <summary>
	/// Created on first access through Instance and kept for the rest of the run.
	/// </summary>
	private static MyInApp instance;

	private bool _paid;

	private bool _isLiteVersionCached;

	/// <summary>
	/// Starts as true, so the app counts as lite until checkL reads a matching stored value.
	/// </summary>
	private bool _isLiteVersion = true;

	public static string androidInAppPurchaseName = "ANDROID_PRODUCT_ID";

	public static string iosInAppPurchaseName = "IOS_PRODUCT_ID";

	public static string wp8InAppPurchaseName = "WP8_PRODUCT_ID";

	public static MyInApp Instance
	{
		get
		{
			if ((object)instance == null)
			{
				instance = new MyInApp();
			}
			return instance;
		}
	}

	public bool paid => _paid;

	public void InitInApp()
	{
		if (!Core.IsAmazon() && isLiteVersion())
		{
			Debug.Log((object)"Init InApp");
			Inapp.loadProductDetails();
			PluginScript.Instance.InAppTransaction += onBuyAndroid;
		}
	}

	public void OnDestroy()
	{
		if (!Core.IsAmazon() && isLiteVersion())
		{
			Debug.Log((object)"Destroy InApp");
			PluginScript.Instance.InAppTransaction -= onBuyAndroid;
		}
	}

	public bool isLiteVersion()
	{
		// When PluginScript.Instance is null the default is returned without caching, so a later
		// call tries again; once cached, checkL is not run again.
		if (!_isLiteVersionCached)
		{
			if ((Object)PluginScript.Instance == (Object)null)
			{
				return _isLiteVersion;
			}
			checkL();
			if (!_isLiteVersion && (Object)PluginScript.Instance != (Object)null)
			{
				// hidePub is called with pub set to true only for the duration of the call.
				PluginScript.Instance.pub = true;
				PluginScript.Instance.hidePub();
				PluginScript.Instance.pub = false;
			}
		}
		return _isLiteVersion;
	}

	public void onBuyAndroid(bool buy, InAppType type, string idInApp)
	{
		Debug.Log((object)("onBuyAndroid : " + type + ", " + idInApp));
		if (type == InAppType.InAppBuyed && idInApp == androidInAppPurchaseName)
		{
			PaidAndroidInApp();
			// Passes true to lockWorld for worlds 1 through 39.
			for (int i = 1; i < 40; i++)
			{
				PrefsManager.Instance.lockWorld(i, true);
			}
			if ((Object)PluginScript.Instance != (Object)null)
			{
				PluginScript.Instance.pub = true;
				PluginScript.Instance.hidePub();
				PluginScript.Instance.pub = false;
			}
			GameCenterManager.Instance.checkAchievement(GlobalEnums.enumAchievement.PurchasedAllLevels, 100);
			Application.LoadLevel("MenuSceneLevel");
		}
		else if (type == InAppType.InAppFailed)
		{
			RefundedAndroidInApp();
			Application.LoadLevel("MenuSceneLevel");
		}
		else if (type == InAppType.InAppRefound && idInApp == androidInAppPurchaseName)
		{
			RefundedAndroidInApp();
			Application.LoadLevel("MenuSceneLevel");
		}
	}

	/// <summary>
	/// Writes the kryp of the product name under key "l" when paid, or an empty string otherwise;
	/// checkL reads this key back.
	/// </summary>
	public void setL()
	{
		if (_paid)
		{
			PlayerPrefs.SetString("l", Core.kryp(androidInAppPurchaseName));
		}
		else
		{
			PlayerPrefs.SetString("l", string.Empty);
		}
		PlayerPrefs.Save();
	}

	public void checkL()
	{
		string @string = PlayerPrefs.GetString("l", string.Empty);
		// An empty value caches lite as true; a non-empty value that does not match leaves the
		// cache flag unset.
		if (@string != string.Empty)
		{
			if (Core.dkryp(@string) == androidInAppPurchaseName)
			{
				_paid = true;
				_paid = true;
				_isLiteVersion = false;
				_isLiteVersionCached = true;
			}
		}
		else
		{
			_isLiteVersion = true;
			_isLiteVersionCached = true;
		}
	}

	public void PaidAndroidInApp()
	{
		// Persists the new state and then reads it back, so _isLiteVersion follows the stored
		// value.
		_paid = true;
		setL();
		checkL();
	}

	public void PaidIOSInApp()
	{
		_paid = true;
		setL();
		checkL();
	}

	public void RefundedAndroidInApp()
	{
		// setL then stores an empty string, so checkL marks the app as lite.
		_paid = false;
		setL();
		checkL();
	}
}
