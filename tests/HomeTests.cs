/*
 * Covers the home screen, the loading screen, the intro cinematic, level selection, the
 * full-version purchase and the rewarded-video start. Most tests run a PlayerSession with
 * newline-separated commands and check the text it prints. Pref, After, Capture, RunHere and Fresh
 * come from the static import of PlayerSession. After(output, marker, n) narrows a check to the
 * text that follows the n-th occurrence of a marker. The later tests run in-process: they set
 * PlayerPrefs directly, load scenes through Host and call the game's scripts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static PlayerSession;

// Home, loading screen, intro cinematic, level selection, full version and rewarded video.
public class HomeTests
{
	// An unlocked level with its stars, in the game's own save format ("world;level;stars;unlocked").
	static string L(int n, int stars) { return Pref("l" + n, "0;" + n + ";" + stars + ";True"); }



	[Fact]
	public void StartBringsUpTheManagersAndMusicUnlessSoundIsOff()
	{
		// This session has no saved preferences. The listed lines are each checked for presence,
		// not for their order.
		string output = new PlayerSession().Run("scene\n");
		foreach (string line in new[] { "[plugin] Core.Initialize", "[plugin] Inapp.addProduct android_product_id", "Init InApp",
			"[plugin] Inapp.loadProductDetails", "[plugin] Adskit.addAdView banner-BigTablet ADMOBMEDIATION BANNER", "[audio] music", "scene MenuScene" })
			Assert.Contains(line, output);

		// A saved preference is written as name, type and value separated by tabs. An int
		// soundison of 0 keeps the music from starting.
		Assert.DoesNotContain("[audio] music", new PlayerSession("soundison\tint\t0\n").Run("scene\n"));
	}

	[Fact]
	public void HomeButtonsAnswerABubble()
	{
		// With no progress saved, Play leads into the first cinematic.
		string first = new PlayerSession().Run("collide ButtonPlay BBBody\nwait 1.5\nscene\n");
		Assert.Contains("Home/Button/Play", first);
		Assert.Contains("scene Cinematic001-01", After(first, "scene"));

		// With llast saved as 3, Play goes to level selection instead. Each block reloads
		// MenuScene, so every button is pressed from the home screen. Scene reports 0, 1 and 2
		// belong to Play, LevelEditor and MoreGames, in that order.
		string output = new PlayerSession("llast\tint\t3\n").Run("collide ButtonPlay BBBody\nwait 1.5\nscene\n"
			+ "load MenuScene\ncollide ButtonLevelEditor BBBody\nwait 1.5\nframes 2\nscene\n"
			+ "load MenuScene\ncollide ButtonMoreGames BBBody\nwait 1.5\nscene\n");
		Assert.Contains("scene MenuSceneLevel", After(output, "scene", 0));
		Assert.Contains("scene MondeSelection", After(output, "scene", 1));
		// The more-games button leaves the player on MenuScene and unlocks an achievement.
		string more = After(output, "collide ButtonMoreGames BBBody");
		Assert.Contains("[plugin] GameServices.Achievements.unlock ACHIEVEMENT_ID_MoreGameClicked", more);
		Assert.Contains("[plugin] Zalrivia.showMoreGames", more);
		Assert.Contains("scene MenuScene", After(output, "scene", 2));
	}

	[Fact]
	public void LoadingScreenLoadsTheRequestedSceneThenGoesHome()
	{
		// L(2, 0) saves level 2 as unlocked, so its cube takes the hit and starts SceneGameBase.
		// The second load opens the loading screen on its own, and it ends on MenuScene.
		string output = new PlayerSession(L(2, 0)).Run("load MenuSceneLevel\nwait 2\ncollide CubeLevel2/CubeBody BBBody\nframes 5\nscene\nload SceneLoading\nframes 2\nscene\n");
		string hit = After(output, "collide CubeLevel2/CubeBody BBBody");
		Assert.Contains("[plugin] Adskit.hideAds 0", After(output, "frames 5"));	// the loading screen hides the banner
		Assert.Contains("scene SceneGameBase", After(output, "scene", 0));
		Assert.Contains("scene MenuScene", After(output, "scene", 1));
		// The hit itself must not log any error.
		Assert.DoesNotContain("[error]", hit);
	}

	[Fact]
	public void CinematicEventsAndSkipEndInLevelOne()
	{
		// The first run sends every cinematic event by hand to the Cannon object and ends with
		// LoadNextLevel. The second run uses the skip button. Both runs must reach SceneGameBase.
		string output = new PlayerSession().Run("load Cinematic001-01\nshow BubbleBlastInBoatCannon/BBBody\nsend Cannon ExploseNow\nsend Cannon ExploseNow002\n"
			+ "show BubbleBlastInBoatCannon/BBBody\nsend Cannon MakeBBCubeAffraid\nshow BBEyeLeft/BBSourcil\nsend Cannon ExploseCage\nwait 1\nshow CageWithBB/BoxCage/CageBas\n"
			+ "send Cannon PlayBeastSound\nsend Cannon PlaySeaSound\nsend Cannon PlayCrySound\nsend Cannon PlaySlapSound\nsend Cannon PlayWoohooSound\n"
			+ "send Cannon PlayFallingSound\nsend Cannon PlayYoupiSound\nsend Cannon PlayWoohoo2Sound\nsend Cannon LoadNextLevel\nframes 5\nscene\n"
			+ "load Cinematic001-01\nclick SkipCinematic\nframes 5\nscene\n");
		// The body in the cannon starts hidden. After ExploseNow and ExploseNow002 it is shown.
		Assert.Contains("hidden", After(output, "show BubbleBlastInBoatCannon/BBBody"));
		Assert.DoesNotContain("hidden", After(output, "show BubbleBlastInBoatCannon/BBBody", 1));
		Assert.Contains("[audio] cannonSound", After(output, "send Cannon ExploseNow002"));
		Assert.Contains("[audio] surpriseSound", After(output, "send Cannon MakeBBCubeAffraid"));
		// A 61-degree eyebrow is the afraid face that follows MakeBBCubeAffraid. The same value is
		// checked in the level tests.
		Assert.Contains("rot=(0.0, 0.0, 61.0)", After(output, "show BBEyeLeft/BBSourcil"));
		Assert.Contains("active=False", After(output, "show CageWithBB/BoxCage/CageBas"));
		// Splitting into three parts means youpiSound appears exactly twice in the whole output.
		Assert.Equal(3, output.Split("[audio] youpiSound").Length);
		foreach (string sound in new[] { "beastSound", "seaSound", "cryingSound", "slapSound", "woohooSound", "fallingSound", "woohoo2Sound" })
			Assert.Contains("[audio] " + sound, output);
		Assert.DoesNotContain("[error]", output);
		Assert.Contains("scene SceneGameBase", After(output, "scene", 0));
		Assert.Contains("scene SceneGameBase", After(output, "scene", 1));
	}

	[Fact]
	public void LevelSelectionShowsProgressChangesWorldAndStartsLevels()
	{
		// Levels 1 to 7 each have 3 stars, 21 in all. Level 8 is unlocked with none, and llast is
		// 8.
		string prefs = string.Concat(Enumerable.Range(1, 7).Select(n => L(n, 3))) + L(8, 0) + "llast\tint\t8\n";
		PlayerSession s = new PlayerSession(prefs);
		string output = s.Run("collide ButtonPlay BBBody\nwait 3\nshow txtStarsCount\nshow txtWorld\ntags CubeSelectLevel\n"
			+ "show CubeLevel7/CubeBody/Stars\nshow CubeLevel8/CubeBody\nshow CubeLevel8/CubeBody/Stars\nshow CubeLevel9/CubeBody\nshow CubeLevel9/CubeBody/Lock\n"
			+ "show WorldNextSparks\nshow WorldPrevious\ncollide CubeLevel9/CubeBody BBBody\nwait 2\nscene\nprefs\n"
			+ "collide WorldNext BBBody\nwait 5\nshow txtWorld\nshow CubeLevel1/CubeBody\ncollide WorldPrevious BBBody\nwait 5\nshow txtWorld\n"
			+ "collide CubeLevel3/CubeBody BBBody\nframes 5\nscene\n");
		// The world's 10 levels hold 30 stars at 3 each, and 21 of them are earned.
		Assert.Contains("text=\"21/30\"", After(output, "show txtStarsCount"));
		Assert.Contains("text=\"World 1/45\"", After(output, "show txtWorld"));
		// The lite panel shows ten level cubes.
		Assert.Contains("CubeSelectLevel: 10", output);
		Assert.Contains("material=Star3", After(output, "show CubeLevel7/CubeBody/Stars"));
		Assert.Contains("material=CubeLevel", After(output, "show CubeLevel8/CubeBody"));
		Assert.Contains("material=Star0", After(output, "show CubeLevel8/CubeBody/Stars"));
		Assert.Contains("material=CubeGray", After(output, "show CubeLevel9/CubeBody"));
		Assert.DoesNotContain("hidden", After(output, "show CubeLevel9/CubeBody/Lock"));
		Assert.Contains("active=True", After(output, "show WorldNextSparks"));
		// World 1 has no previous-world button at all.
		Assert.Contains("no object", After(output, "show WorldPrevious"));
		Assert.Contains("scene MenuSceneLevel", After(output, "scene", 0));	// a locked level is inert
		Assert.Contains("w2 = 2;0;True", After(output, "prefs"));	// 20 stars unlock world 2
		Assert.Contains("text=\"World 2/45\"", After(output, "show txtWorld", 1));
		Assert.Contains("material=CubeGray", After(output, "show CubeLevel1/CubeBody"));	// level 11 is still locked
		Assert.Contains("text=\"World 1/45\"", After(output, "show txtWorld", 2));
		Assert.Contains("[plugin] Adskit.hideAds 0", After(output, "frames 5"));
		Assert.Contains("scene SceneGameBase", After(output, "scene", 1));

		// Reusing the session's saved data, level 1 chosen from selection goes through the opening
		// cinematic first.
		Assert.Contains("scene Cinematic001-01", s.Run("load MenuSceneLevel\nwait 2\ncollide CubeLevel1/CubeBody BBBody\nframes 5\nscene\n"));
	}

	// A level cube takes no hit while the world panel slides in, and starts its level once it has landed.
	[Fact]
	public void ALevelCubeTakesNoHitUntilThePanelLands()
	{
		// The first hit comes 1 s and two frames after Play, while the panel is still arriving.
		// The second comes 2 s after the first.
		string output = new PlayerSession(L(1, 3) + L(2, 0) + "llast\tint\t2\n").Run("collide ButtonPlay BBBody\nwait 1\nframes 2\n"
			+ "collide CubeLevel2/CubeBody BBBody\nwait 2\nscene\ncollide CubeLevel2/CubeBody BBBody\nwait 2\nscene\n");
		Assert.Contains("scene MenuSceneLevel", After(output, "scene", 0));
		Assert.Contains("scene SceneGameBase", After(output, "scene", 1));
	}

	[Fact]
	public void FullVersionIsBoughtOnlyByTheTestsOwnCallAndGatesTheLevels()
	{
		// World 2 is saved unlocked, so the lite panel can page on to World 3 and show it as
		// locked.
		PlayerSession s = new PlayerSession("w2\tstring\t2;0;True\n");
		string lite = s.Run("load MenuSceneLevel\nsend Plugin transactionOk 6/ANDROID_PRODUCT_ID\nwait 2\ntags CubeSelectLevel\nshow BubbleBlastRectangleGetMoreLevels\n"
			+ "collide WorldNext BBBody\nwait 5\ncollide WorldNext BBBody\nwait 5\nshow txtWorld\nshow txtWorldLocked\nshow CubeLevel1/CubeBody/VideoImage\n"
			+ "collide BubbleBlastRectangleGetMoreLevels/CubeBody BBBody\nwait 1.5\ntags CubeSelectLevel\nprefs\n");
		Assert.Contains("! purchase answers come only from the billing service", lite);	// the player's send
		Assert.Contains("CubeSelectLevel: 10", After(lite, "tags CubeSelectLevel"));
		Assert.Contains("active=True", After(lite, "show BubbleBlastRectangleGetMoreLevels"));
		Assert.Contains("text=\"World 3/45\"", After(lite, "show txtWorld"));
		Assert.Contains("text=\"World Locked", After(lite, "show txtWorldLocked"));
		Assert.Contains("active=True", After(lite, "show CubeLevel1/CubeBody/VideoImage"));	// level 21
		// Everything after the first wait 1.5 follows the hit on GetMoreLevels. That hit asks the
		// store to purchase and, in this session, fails.
		string buy = After(lite, "wait 1.5");
		Assert.Contains("[plugin] Inapp.purchaseItem android_product_id", buy);
		Assert.Contains("onBuyAndroid : InAppBuyingFailed", buy);
		Assert.Contains("CubeSelectLevel: 10", After(lite, "tags CubeSelectLevel", 1));
		// A failed purchase leaves restore at 1. No l preference with a value is written.
		Assert.Contains("restore = 1", After(lite, "prefs"));
		Assert.DoesNotMatch("(?m)^l = .", After(lite, "prefs"));

		// The next start restores purchases; then the test's own store answer: bought, then refunded.
		Assert.Contains("[plugin] Inapp.loadPurchaseDetails", Capture(() => s.StartHere()));
		RunHere("load MenuSceneLevel\nwait 2");
		// Called directly from the test, this store answer is accepted, unlike the player's send
		// above.
		string bought = Capture(() => PluginScript.Instance.transactionOk("6/ANDROID_PRODUCT_ID"));
		string full = RunHere("wait 2\ntags CubeSelectLevel\nshow BubbleBlastRectangleGetMoreLevels\nshow CubeLevel21/CubeBody/VideoImage\nshow txtStarsCount\nprefs\n"
			+ "collide WorldNext BBBody\nwait 5\nshow txtWorldLocked");
		PluginScript.Instance.transactionOk("7/ANDROID_PRODUCT_ID");
		full += RunHere("wait 2\ntags CubeSelectLevel\nshow BubbleBlastRectangleGetMoreLevels");
		Assert.Contains("[plugin] Adskit.hideAds 0", bought);
		Assert.Contains("[plugin] GameServices.Achievements.unlock ACHIEVEMENT_ID_PurchasedAllLevels", bought);
		// The full edition shows 50 level cubes. At 3 stars each, that is the 150 stars below.
		Assert.Contains("CubeSelectLevel: 50", After(full, "tags CubeSelectLevel"));
		Assert.Contains("no object", After(full, "show BubbleBlastRectangleGetMoreLevels"));
		Assert.Contains("active=False", After(full, "show CubeLevel21/CubeBody/VideoImage"));
		Assert.Contains("text=\"0/150\"", After(full, "show txtStarsCount"));
		string saved = After(full, "prefs");
		Assert.Contains("restore = 0", saved);
		Assert.Contains("w2 = 2;0;False", saved);	// worlds reset
		Assert.Contains("text=\"\"", After(full, "show txtWorldLocked"));
		// After the refund answer, the panel is back to the lite 10 cubes and the GetMoreLevels
		// box.
		Assert.Contains("CubeSelectLevel: 10", After(full, "tags CubeSelectLevel", 1));
		Assert.Contains("active=True", After(full, "show BubbleBlastRectangleGetMoreLevels", 1));
	}

	// ---- in-process: the engine reset, the player's scenes, a fresh saved-data folder ----

	[Fact]
	public void VideoLevelsPlayTheRewardedVideoFirst()
	{
		Fresh();
		// Levels 1 to 20 have 3 stars each, and level 21 is unlocked with none. Worlds 2 and 3 are
		// unlocked, so selection opens on World 3, whose first cube is level 21.
		foreach (int n in Enumerable.Range(1, 21))
			PlayerPrefs.SetString("l" + n, "0;" + n + ";" + (n < 21 ? 3 : 0) + ";True");
		PlayerPrefs.SetString("w2", "2;0;True");
		PlayerPrefs.SetString("w3", "3;0;True");
		Host.LoadScene("MenuScene");
		Host.Frames(2);

		string output = RunHere("load MenuSceneLevel\nwait 2\nshow txtWorld\ncollide CubeLevel1/CubeBody BBBody\nframes 5");
		Assert.Contains("text=\"World 3/45\"", output);
		Assert.Contains("[ads] show rewardedVideoZone", output);
		// With Host's ad settings as set up, the video is shown and then level 21 is started.
		Assert.Equal(("SceneGameBase", 21), (Application.loadedLevelName, GlobalVariable.Instance.LevelToLoad));

		// A skipped or failed video is logged and leaves the player on level selection.
		foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed })
		{
			Host.AdResult = result;
			output = RunHere("load MenuSceneLevel\nwait 2\ncollide CubeLevel1/CubeBody BBBody\nframes 5");
			Assert.Contains("UnityAdsResult : " + result, output);
			Assert.Equal("MenuSceneLevel", Application.loadedLevelName);
		}

		// With no ad ready, nothing is sent to ads. A notice is cloned instead, and Escape removes
		// it.
		Host.AdsReady = false;
		output = RunHere("wait 2\ncollide CubeLevel1/CubeBody BBBody\nframes 2\nshow UIRootNoAdsAvailable(Clone)\nkey Escape\nscene");
		Assert.DoesNotContain("[ads]", output);
		Assert.Contains("UIRootNoAdsAvailable(Clone) active=True", output);
		Assert.DoesNotContain("UIRootNoAdsAvailable", After(output, "scene"));	// Escape closes the notice
		Assert.Equal("MenuSceneLevel", Application.loadedLevelName);
	}

	[Fact]
	public void LastUnlockedWorldStopsAtTheFirstLockedWorldAndWantsAStarOnTheLastLevelForSelection()
	{
		Fresh();
		PrefsManager prefs = PrefsManager.Instance;
		// On fresh data, both variants stop at world 1.
		Assert.Equal((1, 1), (prefs.getLastUnlockedWorld(true), prefs.getLastUnlockedWorld(false)));
		prefs.unlockWorld(2, false);
		// Unlocking world 2 moves only the false variant. The true variant also wants a star on
		// the previous world's last level.
		Assert.Equal((1, 2), (prefs.getLastUnlockedWorld(true), prefs.getLastUnlockedWorld(false)));
		prefs.setLevelStars(10, 1, false);
		// A star on level 10, the last of world 1, lets the true variant reach world 2.
		Assert.Equal((2, 2), (prefs.getLastUnlockedWorld(true), prefs.getLastUnlockedWorld(false)));
		prefs.unlockWorld(3, false);
		prefs.unlockWorld(5, false);	// past the locked world 4: not reached
		Assert.Equal((2, 3), (prefs.getLastUnlockedWorld(true), prefs.getLastUnlockedWorld(false)));
		prefs.setLevelStars(20, 2, false);
		// Stars on level 20 open world 3 for the true variant too.
		Assert.Equal(3, prefs.getLastUnlockedWorld(true));
	}

	// A world panel as the scene script makes one; returns each cube's (body material, stars material).
	static (string body, string stars)[] Panel(int world)
	{
		// The prefab comes from the LevelSelectionSceneScript on the main camera, so
		// MenuSceneLevel must already be loaded.
		var scene = Camera.main.GetComponent<LevelSelectionSceneScript>();
		LevelSelectionScript panel = UnityEngine.Object.Instantiate(scene.worldPanelPrefab);
		// The world number goes in by message, as the scene script sends it. Two frames let the
		// panel set up its cubes before they are read.
		panel.SendMessage("setWorldNumber", world);
		Host.Frames(2);
		// Each panel holds CubeLevel1 to CubeLevel10, and index i is the panel's level i + 1.
		return Enumerable.Range(1, 10).Select(n => panel.transform.Find("CubeLevel" + n + "/CubeBody"))
			.Select(b => (b.GetComponent<Renderer>().material.name, b.Find("Stars").GetComponent<Renderer>().material.name)).ToArray();
	}

	[Fact]
	public void LockedLevelsAndStarsInSetLevelBox()
	{
		Fresh();
		Host.LoadScene("MenuSceneLevel");
		Host.Frames(3);
		PrefsManager.Instance.lockWorld(1, false);	// world 1 is never locked as a whole
		PlayerPrefs.SetString("l2", "0;2;2;True");
		PlayerPrefs.SetString("l4", "0;4;7;True");	// more than 3 stars: clamped and saved back
		PlayerPrefs.SetString("l11", "0;11;1;True");
		// In world 1, level 3 has no saved entry, so its cube is gray with no stars.
		var w1 = Panel(1);
		Assert.Equal(("CubeLevel", "Star0"), w1[0]);	// level 1 plays even when not unlocked
		Assert.Equal(("CubeLevel", "Star2"), w1[1]);
		Assert.Equal(("CubeGray", "Star0"), w1[2]);
		Assert.Equal(("CubeLevel", "Star3"), w1[3]);
		// The 7 stars saved for level 4 were clamped to 3 and written back.
		Assert.Equal("0;4;3;True", PlayerPrefs.GetString("l4"));

		Assert.Equal("CubeGray", Panel(2)[0].body);	// unlocked level in a locked world
		PrefsManager.Instance.unlockWorld(2, false);
		var w2 = Panel(2);
		// Level 11, saved with 1 star, is playable once world 2 is unlocked. Level 12 has no saved
		// entry and stays gray.
		Assert.Equal(("CubeLevel", "Star1"), w2[0]);
		Assert.Equal("CubeGray", w2[1].body);
	}
}
