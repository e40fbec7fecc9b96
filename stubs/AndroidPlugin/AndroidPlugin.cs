// Stand-in for the maker's native Android plugin (ads, billing, sign-in, analytics, cross-promotion).
// Every action is logged as "[plugin] Class.method args"; the plugin's answers go synchronously to the
// EventHandler given to Core.Initialize. Billing always answers unpaid.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace AndroidPlugin
{
	// The plugin's callbacks; the game overrides them (src/MyEventHandler.cs).
	public class EventHandler
	{
		public virtual void Zalrivia_AppOfTheDayReady(string key) {}
		public virtual void GameServices_onSignInFailed() {}
		public virtual void GameServices_onSignInCanceled() {}
		public virtual void GameServices_onSignInSucceeded() {}
		public virtual void GameServices_onAchievementsLoaded(int statusCode, List<GameServices.Achievements.Achievement> data) {}
		public virtual void Inapp_onProductDetails(List<Inapp.ProductDetails> data) {}
		public virtual void Inapp_onPurchaseDetails(List<Inapp.PurchaseDetails> data) {}
		public virtual void Inapp_onPurchase(Inapp.PurchaseDetails data) {}
	}

	public static class Core
	{
		public static bool DEBUG;
		internal static EventHandler handler = new EventHandler();

		internal static void Log(string call, params object[] args)
		{
			Debug.Log("[plugin] " + call + (args.Length > 0 ? " " + string.Join(" ", args) : ""));
		}

		public static void Initialize(EventHandler eventHandler) { handler = eventHandler; Log("Core.Initialize"); }
		public static bool IsAmazon() { return false; }
		public static bool HasFacebookApp() { return false; }
		public static float dpi(float defaultDpi) { return Screen.dpi > 0 ? Screen.dpi : defaultDpi; }
		// Reversible storage encoding: Base64 of UTF-8.
		public static string kryp(string s) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)); }
		public static string dkryp(string s) { return Encoding.UTF8.GetString(Convert.FromBase64String(s)); }
		public static void share(string msg, string title, string subject, string url) { Log("Core.share", msg, url); }
		public static void showGooglePlayGamePage() { Log("Core.showGooglePlayGamePage"); }
	}

	public static class Inapp
	{
		public class ProductDetails
		{
			public string productId;
			public string price;
		}

		public class PurchaseDetails
		{
			public string productId;
			public string purchaseState; // "0" purchased, "1" cancelled, "2" pending
			public string purchaseToken;
			public bool verified;
		}

		public static void addProduct(string productId) { Core.Log("Inapp.addProduct", productId); }

		// No store here: no product details.
		public static void loadProductDetails()
		{
			Core.Log("Inapp.loadProductDetails");
			Core.handler.Inapp_onProductDetails(new List<ProductDetails>());
		}

		// Always unpaid: the purchase comes back cancelled (a verified answer from the store).
		public static void purchaseItem(string productId, string developerPayload)
		{
			Core.Log("Inapp.purchaseItem", productId);
			Core.handler.Inapp_onPurchase(new PurchaseDetails { productId = productId, purchaseState = "1", purchaseToken = "", verified = true });
		}

		public static void loadPurchaseDetails()
		{
			Core.Log("Inapp.loadPurchaseDetails");
			Core.handler.Inapp_onPurchaseDetails(new List<PurchaseDetails>());
		}

		public static void consumePurchase(string purchaseToken) { Core.Log("Inapp.consumePurchase", purchaseToken); }
	}

	public static class Adskit
	{
		public static bool UseHeader;
		public static void addAdView(string adKey, AdProvider provider, AdType adType, AdPos adPos) { Core.Log("Adskit.addAdView", adKey, provider, adType, adPos); }
		public static void showAds(int id) { Core.Log("Adskit.showAds", id); }
		public static void hideAds(int id) { Core.Log("Adskit.hideAds", id); }
	}

	public static class Analytics
	{
		public static void trackAndDispatch(string track) { Core.Log("Analytics.trackAndDispatch", track); }
	}

	public static class GameServices
	{
		static bool signedIn;

		public static bool isSignedIn() { return signedIn; }

		public static void signIn()
		{
			Core.Log("GameServices.signIn");
			signedIn = true;
			Core.handler.GameServices_onSignInSucceeded();
		}

		public static void signOut() { Core.Log("GameServices.signOut"); signedIn = false; }

		public static class Achievements
		{
			public class Achievement
			{
				public enum Type { Standard, Incremental }
				public string id;
				public string name;
				public Type type;
				public int currentSteps;
			}

			// The incremental achievements' steps so far, as the service keeps them (this run only).
			static readonly Dictionary<string, int> steps = new Dictionary<string, int>();

			public static void unlock(string id) { Core.Log("GameServices.Achievements.unlock", id); }

			public static void increment(string id, int count)
			{
				Core.Log("GameServices.Achievements.increment", id, count);
				steps[id] = (steps.TryGetValue(id, out int n) ? n : 0) + count;
			}

			public static void show() { Core.Log("GameServices.Achievements.show"); }

			public static void load()
			{
				Core.Log("GameServices.Achievements.load");
				var data = new List<Achievement>();
				foreach (KeyValuePair<string, int> s in steps)
					data.Add(new Achievement { id = s.Key, name = s.Key, type = Achievement.Type.Incremental, currentSteps = s.Value });
				Core.handler.GameServices_onAchievementsLoaded(0, data);
			}
		}

		public static class Leaderboards
		{
			public static void submitScore(string id, int score) { Core.Log("GameServices.Leaderboards.submitScore", id, score); }
			public static void show(string id) { Core.Log("GameServices.Leaderboards.show", id); }
			public static void showAll() { Core.Log("GameServices.Leaderboards.showAll"); }
		}
	}

	public static class Zalrivia
	{
		public static void showMoreGames() { Core.Log("Zalrivia.showMoreGames"); }
		public static void showOtherGames() { Core.Log("Zalrivia.showOtherGames"); }
		public static void showNews() { Core.Log("Zalrivia.showNews"); }
		public static void startAsk4Rate() { Core.Log("Zalrivia.startAsk4Rate"); }
		public static void showAsk4Rate() { Core.Log("Zalrivia.showAsk4Rate"); }
	}
}
