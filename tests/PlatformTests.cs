/*
 * PlayerSession.Run plays a newline-separated script of commands such as load, click, key, wait,
 * tap, collide and show, and returns its log. The tests cut that log at a command's nth occurrence
 * with After and look for the plugin calls and texts that followed. Tests that call components
 * directly first run Fresh, load MenuScene and run two frames. State that a test changes, such as
 * the screen, sign-in or language, is set back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static PlayerSession;
using Loaded = AndroidPlugin.GameServices.Achievements.Achievement;

// Platform services: texts, cloud merge, sign-in and achievements, ads and tracking, purchases in secure prefs.
public class PlatformTests
{
	/// <summary>
	/// Plays level one to a win; its end appears in the log as EndLevel/0001/Stars/3 after the wait
	/// 5 step.
	/// </summary>
	const string WinLevelOne = "load SceneGameBase\nclick ButtonSkipIntro\nwait 0.5\nkey Escape\nkey Escape\nwait 0.6\n"
		+ "tap 640 360\ncollide CubeBody Sea\ncollide CubeBody Sea\nwait 5\n";
	/// <summary>
	/// Colour texts of the sign-in panel buttons: Grey while signed out, Green while signed in.
	/// </summary>
	const string Grey = "color=RGBA(0.500, 0.500, 0.500, 1.000)", Green = "color=RGBA(0.000, 0.667, 0.196, 1.000)";

	[Fact]
	public void SignInTurnsThePanelAndAWonLevelReportsAchievementsAndTheScore()
	{
		const string Label = "show UIGPGS/GPGSConnection/Label", Connect = "click UIGPGS/GPGSConnection";
		// The script signs in, uses the buttons, signs out, then signs in again before
		// WinLevelOne, so the won level is played signed in.
		string output = new PlayerSession().Run(Label + "\nshow UIGPGS/GPGSAchievements\n" + Connect + "\n" + Label
			+ "\nshow UIGPGS/GPGSAchievements\nshow UIGPGS/GPGSLeaderboard\nclick UIGPGS/GPGSAchievements\nclick UIGPGS/GPGSLeaderboard\n"
			+ Connect + "\n" + Label + "\nshow UIGPGS/GPGSLeaderboard\n" + Connect + "\n" + WinLevelOne);
		Assert.Contains("[plugin] GameServices.Achievements.load", output);
		// The last argument picks the occurrence: Label 0 is before sign-in, 1 is after it and 2
		// is after sign-out.
		Assert.Contains("text=\"Sign in with Google\"", After(output, Label, 0));
		Assert.Contains(Grey, After(output, "show UIGPGS/GPGSAchievements", 0));
		Assert.Contains("[plugin] GameServices.signIn", After(output, Connect, 0));
		Assert.Contains("text=\"Sign out\"", After(output, Label, 1));
		Assert.Contains(Green, After(output, "show UIGPGS/GPGSAchievements", 1));
		Assert.Contains(Green, After(output, "show UIGPGS/GPGSLeaderboard", 0));
		Assert.Contains("[plugin] GameServices.Achievements.show", After(output, "click UIGPGS/GPGSAchievements"));
		Assert.Contains("[plugin] GameServices.Leaderboards.showAll", After(output, "click UIGPGS/GPGSLeaderboard"));
		Assert.Contains("[plugin] GameServices.signOut", After(output, Connect, 1));
		Assert.Contains("text=\"Sign in with Google\"", After(output, Label, 2));
		Assert.Contains(Grey, After(output, "show UIGPGS/GPGSLeaderboard", 1));
		string won = After(output, "wait 5");
		foreach (string line in new[] { "Achievements.increment ACHIEVEMENT_ID_BubbleSent100 1", "Achievements.increment ACHIEVEMENT_ID_SavedBubbleBlast100 3",
			"Achievements.increment ACHIEVEMENT_ID_EnemiesDied300 2", "Leaderboards.submitScore LEADERBOARD_ID_TotalStars 3" })
			Assert.Contains("[plugin] GameServices." + line, won);
	}

	[Fact]
	public void TheDevicesBannerIsAddedShownOnTheResultsHiddenElsewhereAndTheLevelsAreTracked()
	{
		// Level one is won signed out, then level two is lost after three cage collisions with the
		// sea.
		string output = new PlayerSession().Run(WinLevelOne + "click ButtonNext\nclick ButtonSkipIntro\nwait 0.5\nkey Escape\nkey Escape\nwait 0.6\n"
			+ "collide BoxCage Sea\ncollide BoxCage Sea\ncollide BoxCage Sea\nwait 3\n");
		// Only the banner for the current device type is added, and this screen rates as
		// BigTablet.
		Assert.Contains("[plugin] Adskit.addAdView banner-BigTablet", output);
		Assert.DoesNotContain("banner-SmallTablet", output);
		Assert.DoesNotContain("banner-Phone", output);
		string load = After(output, "load SceneGameBase");
		Assert.Contains("[plugin] Adskit.hideAds 2", load);
		Assert.Contains("[plugin] Analytics.trackAndDispatch LoadLevel/0001", load);
		string won = After(output, "wait 5");
		Assert.Contains("[plugin] Analytics.trackAndDispatch EndLevel/0001/Stars/3", won);
		Assert.Contains("[plugin] Adskit.showAds 0", won);
		Assert.DoesNotContain("Achievements.increment", won);	// signed out
		string next = After(output, "click ButtonNext");
		Assert.Contains("[plugin] Adskit.hideAds 0", next);
		Assert.Contains("[plugin] Analytics.trackAndDispatch LoadLevel/0002", next);
		string lost = After(output, "wait 3");
		Assert.Contains("[plugin] Analytics.trackAndDispatch GameOverLevel/0002", lost);
		Assert.Contains("[plugin] Adskit.showAds 0", lost);
	}

	[Fact]
	public void TextsComeFromTheDeviceLanguagesFileElseTheKeyShows()
	{
		// With this language the label shows its raw key instead of a text.
		string output = new PlayerSession { Language = "fr_FR.UTF-8" }.Run("show UIGPGS/GPGSConnection/Label\n");
		Assert.Contains("text=\"res_google_connect\"", output);
	}

	[Fact]
	public void TheTextParserStoresAPairOnTheNextLineReadsLineBreaksAndRefusesARepeatedId()
	{
		string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "Languages");
		// A pair is stored once a line follows its msgstr, and \n escapes inside the quotes become
		// real line breaks.
		File.WriteAllText(Path.Combine(dir, "string-test.txt"), "msgid \"Hi\\nyou\"\nmsgstr \"one\\ntwo\"\n\nmsgid \"Empty\"\nmsgstr \"\"\n\nmsgid \"Last\"\nmsgstr \"last\"");
		File.WriteAllText(Path.Combine(dir, "string-twice.txt"), "msgid \"A\"\nmsgstr \"x\"\n\nmsgid \"A\"\nmsgstr \"y\"\n\n");
		try
		{
			Assert.True(TextManager.LoadLanguage("string-test"));
			Assert.Equal("one\ntwo", TextManager.GetText("Hi\nyou"));
			// An empty msgstr leaves GetText returning the id itself.
			Assert.Equal("Empty", TextManager.GetText("Empty"));
			Assert.Equal("Last", TextManager.GetText("Last"));	// no line after it: never stored
			Assert.False(TextManager.LoadLanguage("string-none"));
			Assert.Equal("one\ntwo", TextManager.GetText("Hi\nyou"));	// a missing file keeps the table
			// A msgid seen twice in one file throws.
			Assert.Throws<ArgumentException>(() => TextManager.LoadLanguage("string-twice"));
		}
		finally
		{
			File.Delete(Path.Combine(dir, "string-test.txt"));
			File.Delete(Path.Combine(dir, "string-twice.txt"));
			TextManager.LoadLanguage("string-en");
		}
	}

	[Fact]
	public void CloudValuesWinWhenHigherOrNeverSetAndProgressionRaisesStarsAndUnlocks()
	{
		Fresh();
		// Local values are set before the merge, and the cloud values below are compared against
		// them.
		PlayerPrefs.SetInt("EnemiesDied", 5);
		PlayerPrefs.SetInt("ExplodedBomb", 1);
		PlayerPrefs.SetString("l2", "0;2;3;True");
		PlayerPrefs.SetString("w1", "1;10;True");
		Host.LoadScene("MenuScene");
		Host.Frames(2);
		// Each change is key/value. A counter takes the cloud value when that is higher or the key
		// was never set, so sentBubbleBLast becomes 3, EnemiesDied keeps 5, ExplodedBomb rises
		// from 1 to 4, and llast keeps 9 after 6 arrives.
		foreach (string change in new[] { "sentBubbleBLast/3", "EnemiesDied/2", "ExplodedBomb/4", "llast/9", "llast/6",
			"LevelProgression/0;1;2;False\n0;2;1;True\n0;5;0;False", "WorldProgression/1;4;True\n2;6;True" })
			PluginScript.Instance.changeCloudValue(change);
		Assert.Equal(3, PlayerPrefs.GetInt("sentBubbleBLast"));
		Assert.Equal(5, PlayerPrefs.GetInt("EnemiesDied"));
		Assert.Equal(4, PlayerPrefs.GetInt("ExplodedBomb"));
		Assert.Equal(9, PlayerPrefs.GetInt("llast"));
		Assert.Equal("0;1;2;False", PlayerPrefs.GetString("l1"));
		Assert.Equal("0;2;3;True", PlayerPrefs.GetString("l2"));	// fewer stars in the cloud: kept, the next still unlocked
		// The third cloud line names 5 yet lands in l3 with 3 in that field, unlocked, and no l6
		// is written.
		Assert.Equal("0;3;0;True", PlayerPrefs.GetString("l3"));
		Assert.False(PlayerPrefs.HasKey("l6"));
		// World lines merge the same way: w1 keeps its 10 over the cloud's 4, and w2 is added.
		Assert.Equal("1;10;True", PlayerPrefs.GetString("w1"));
		Assert.Equal("2;6;True", PlayerPrefs.GetString("w2"));
	}

	[Fact]
	public void AchievementsUnlockAtAHundredPercentAndIncrementSignedInFromTheLoadedCounters()
	{
		Fresh();
		Host.LoadScene("MenuScene");
		Host.Frames(2);
		var manager = new GameCenterManager();
		// getPercent clamps to 0..100: -3 of 10 gives 0, 5 of 10 gives 50 and 30 of 10 gives 100.
		Assert.Equal(new[] { 0, 50, 100 }, new[] { manager.getPercent(-3, 10), manager.getPercent(5, 10), manager.getPercent(30, 10) });
		// A retry count of 5 unlocks the 3 and 5 retry achievements but not the 10.
		string retries = Capture(() => manager.checkAchievement(GlobalEnums.enumAchievement.LevelRetry, 5));
		Assert.Contains("unlock ACHIEVEMENT_ID_LevelRetry5", retries);
		Assert.Contains("unlock ACHIEVEMENT_ID_LevelRetry3", retries);
		Assert.DoesNotContain("LevelRetry10", retries);

		// Loaded steps set the base for increments: BubbleSent10000 at 5 makes a count of 8
		// increment BubbleSent100 by 3, and SavedBubbleBlast300 at 6 gives 2.
		manager.InitAchievements(new List<Loaded> { new Loaded { id = "ACHIEVEMENT_ID_BubbleSent10000", type = Loaded.Type.Incremental, currentSteps = 5 },
			new Loaded { id = "ACHIEVEMENT_ID_SavedBubbleBlast300", type = Loaded.Type.Incremental, currentSteps = 6 } });
		AndroidPlugin.GameServices.signIn();
		try
		{
			Assert.Contains("increment ACHIEVEMENT_ID_BubbleSent100 3", Capture(() => manager.checkAchievement(GlobalEnums.enumAchievement.BubblesSent, 8)));
			Assert.Contains("increment ACHIEVEMENT_ID_SavedBubbleBlast100 2", Capture(() => manager.checkAchievement(GlobalEnums.enumAchievement.SavedBubbleBlast, 8)));
		}
		finally { AndroidPlugin.GameServices.signOut(); }
		// Signed out, no increment is sent.
		Assert.DoesNotContain("increment", Capture(() => manager.checkAchievement(GlobalEnums.enumAchievement.BubblesSent, 10)));
	}

	[Theory]
	[InlineData(767, 576, 160, PubChooser.DeviceType.Phone)]	// under a 6 inch diagonal
	[InlineData(727, 720, 160, PubChooser.DeviceType.SmallTablet)]	// big from 728 pixels wide at 160 dpi
	[InlineData(1456, 1440, 320, PubChooser.DeviceType.BigTablet)]
	public void TheDeviceTypeFollowsTheScreensInchesAndWidth(int width, int height, float dpi, PubChooser.DeviceType type)
	{
		// Width is measured at 160 dpi, so 1456 pixels at 320 dpi count as 728 and, with a 6.4
		// inch diagonal, give BigTablet. 767 by 576 at 160 dpi is about 5.99 inches, just under 6.
		Host.SetScreen(width, height, dpi);
		try { Assert.Equal(type, PubChooser.getDeviceType()); }
		finally { Host.SetScreen(1280, 720, 160); }
	}

	[Fact]
	public void ATransactionMarksAListedProductInSecurePrefsAndSaysSo()
	{
		Fresh();
		Host.LoadScene("MenuScene");
		Host.Frames(2);
		PluginScript plugin = PluginScript.Instance;
		InApp product = plugin.listInApp[0];
		var changes = new List<bool>();
		product.onchange += changes.Add;
		// Each step pairs a transaction call with the paid state expected after it.
		var steps = new (Action, bool)[] {
			(() => plugin.transactionOk("6/ANDROID_product_id"), true),	// bought
			(() => plugin.transactionOk("8/android_product_id"), false),	// any other answer to a purchase: unpaid
			(() => plugin.transactionNok("4/android_product_id"), true),	// restored
			(() => plugin.transactionNok("6/android_product_id"), true),	// a refused purchase changes nothing
			(() => plugin.transactionOk("6/other"), true) };
		foreach (var (step, paid) in steps)
		{
			step();
			Assert.Equal(paid, product.paid);
			Assert.Equal(paid, changes[changes.Count - 1]);
		}
		Assert.Equal(6, changes.Count);
		// The purchase is kept in SecurePrefs as 1, while the plain prefs file never contains the
		// product id.
		Assert.Equal(1, SecurePrefs.GetInt("android_product_id"));
		Assert.DoesNotContain("android_product_id", File.ReadAllText(Path.Combine(Application.persistentDataPath, "prefs.txt")));
		product.price = "1.99";
		// Prices are found by id regardless of case, and an unknown id gives null.
		Assert.Equal("1.99", plugin.getPrice("ANDROID_PRODUCT_ID"));
		Assert.Null(plugin.getPrice("other"));
	}

	[Fact]
	public void SecurePrefsRoundTripUnderTheStoredKeyAndGiveDefaults()
	{
		Fresh();
		SecurePrefs.SetString("name", "Ann;\n é");
		SecurePrefs.SetInt("count", -7);
		Assert.Equal("Ann;\n é", SecurePrefs.GetString("name"));
		Assert.Equal(-7, SecurePrefs.GetInt("count", 3));
		Assert.True(SecurePrefs.HasKey("name"));
		// The secure value is not stored under the plain key, and RAWGetString returns a form that
		// differs from the text.
		Assert.False(PlayerPrefs.HasKey("name"));
		Assert.NotEqual("Ann;\n é", SecurePrefs.RAWGetString("name"));
		// Missing keys give the default passed in, or an empty string and 0 without one, as the
		// deleted count shows below.
		Assert.Equal(new[] { "", "none" }, new[] { SecurePrefs.GetString("missing"), SecurePrefs.GetString("missing", "none") });
		Assert.Equal(3, SecurePrefs.GetInt("missing", 3));
		SecurePrefs.deleteKey("count");
		Assert.Equal(0, SecurePrefs.GetInt("count"));
		SecurePrefs.reloadKey();	// the key comes back from the prefs
		Assert.Equal("Ann;\n é", SecurePrefs.GetString("name"));
	}
}
