/*
 * Overrides the Android plugin's EventHandler callbacks and forwards each one to game code.
 * App-of-the-day readiness goes to an AppOfTheDayU5 in the scene, sign-in results go to
 * PluginScript's GPGS events, loaded achievements go to GameCenterManager, and store data goes to
 * PluginScript. Each purchase report becomes a status passed to PluginScript.transaction, and
 * completed consumable purchases are consumed by their token.
 */
using System.Collections.Generic;
using AndroidPlugin;
using UnityEngine;
using static AndroidPlugin.Inapp;

public class MyEventHandler : EventHandler
{
	public override void Zalrivia_AppOfTheDayReady(string key)
	{
		// FindObjectOfType searches the loaded scene on every call, so nothing is forwarded when
		// no AppOfTheDayU5 is active.
		AppOfTheDayU5 appOfTheDay = GameObject.FindObjectOfType<AppOfTheDayU5>();
		if (appOfTheDay != null) {
			appOfTheDay.AppOfTheDayReady(key);
		}
	}

	//GameService
	public override void GameServices_onSignInFailed()
	{
		// A Unity object converts to false when it is null or destroyed, so the event is skipped
		// once PluginScript is gone.
		if (PluginScript.Instance) {
					   PluginScript.Instance.GPGSLoginFail.Invoke();
		}
	}

	public override void GameServices_onSignInCanceled()
	{
		
		// A cancelled sign-in raises the same failure event as a failed one.
		if (PluginScript.Instance) {
			PluginScript.Instance.GPGSLoginFail.Invoke();
		}
	}

	public override void GameServices_onSignInSucceeded()
	{

		if (PluginScript.Instance) {
			PluginScript.Instance.GPGSLoginSuccess.Invoke();
		}
	}

	public override void GameServices_onAchievementsLoaded(int statusCode, List<AndroidPlugin.GameServices.Achievements.Achievement> data)
	{
		if (GameCenterManager.Instance != null) {
			GameCenterManager.Instance.InitAchievements(data);
		}	
	}
	
	//InApp
	public override void Inapp_onProductDetails(List<ProductDetails> data)
	{
		foreach (ProductDetails pd in data) {
			PluginScript.Instance.retrievePrice(pd.productId, pd.price);
		}
	}
	
	public override void Inapp_onPurchaseDetails(List<PurchaseDetails> data)
	{
		data.ForEach(Inapp_onPurchase);
	}

	public override void Inapp_onPurchase(PurchaseDetails data)
	{
		// Reports whose verified flag equals PluginScript's testInapp setting stop here and reach
		// neither transaction nor consumption.
		if (data.verified == PluginScript.Instance.testInapp) {
			return;
		}
		
		// purchaseState "0" maps to InAppBuyed and "2" maps to InAppBuyingWaiting. Any other
		// value, for example "1", maps to InAppBuyingFailed, and only the first counts as success.
		int statusTmp = (data.purchaseState=="0") ? (int)InAppType.InAppBuyed : ((data.purchaseState=="2") ? (int)InAppType.InAppBuyingWaiting : (int)InAppType.InAppBuyingFailed);

		bool success = (InAppType)statusTmp == InAppType.InAppBuyed;
		
		PluginScript.Instance.transaction (success, (InAppType)statusTmp, data.productId);
		
		//Liste chaque consommable a cosommer lorsque l'achat est effectué
		foreach (var inapp in PluginScript.Instance.listInApp) {
			//Si il s'agit d'un consommable quil vient d'être acheté
			if (success && inapp.identifier == data.productId && inapp.consumable) {
				// Runs once for each matching listInApp entry, and only for a successful purchase
				// of an item flagged consumable.
				Inapp.consumePurchase(data.purchaseToken);
			}
		}
	}


}
