/*
 * Drives a started player in this process through its home scene: RunHere issues click, scene,
 * key, send, wait and show commands, and After picks out what each echoed command printed, by name
 * and by run number. Each test begins with Home, which gives a new session folder and opens
 * MenuScene. The icon test serves one PNG from a loopback Site, sets the more-games catalogue
 * directly, then opens the list twice, the second time after the site is gone.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerSession;

// Cross-promotion: the SDK's buttons, lists, items, app of the day and icon cache on the home scene.
public class PromotionTests
{
	/// <summary>
	/// Returns the session's data folder, so the icon test can look for cache files written there.
	/// </summary>
	static string Home() { return new PlayerSession().StartHere().Data; }

	[Fact]
	public void ButtonsOpenOneListAtATimeCloseItAndOpenTheMakersPage()
	{
		Home();
		string output = RunHere("click ZALRIVIAMoreGames\nscene\nclick ZALRIVIANews\nframes 1\nscene\nclick Close\nscene\nclick ZALRIVIALogo");
		Assert.Contains("  MoreGamesList(Clone)", After(output, "scene", 0));
		// The second scene is printed after the news button, so the more-games list must be gone
		// and only the news list open.
		Assert.DoesNotContain("MoreGamesList", After(output, "scene", 1));
		Assert.Contains("  NewsList(Clone)", After(output, "scene", 1));
		Assert.DoesNotContain("List(Clone)", After(output, "scene", 2));
		Assert.Contains("[url] http://m.gamestudio.example/?os=android", After(output, "click ZALRIVIALogo"));
		Assert.DoesNotContain("[error]", output);
	}

	[Fact]
	public void ListsCloseOnEscapeAndLayOutByOrientation()
	{
		// Each tuple is a screen size with the clip range and scroll-bar height it should give:
		// portrait 720x1280 gives clip height 700 and bar 600, while landscape gives 300 and 300.
		foreach (var (width, height, clip, bar) in new[] { (720, 1280, new Vector4(0, -300, 960, 700), 600f), (1280, 720, new Vector4(0, -100, 960, 300), 300f) })
		{
			// Home runs again on each pass, so each orientation starts on a new engine and folder.
			Home();
			Host.SetScreen(width, height, 160f);
			RunHere("click ZALRIVIANews");
			ZALRIVIANewsBase list = UnityEngine.Object.FindObjectOfType<ZALRIVIANewsBase>();
			Assert.Equal(clip, list.PanelItems.clipRange);
			Assert.Equal(bar, list.ScrollBarBackGround.transform.localScale.y);
			// The foreground bar is expected 2 taller than the background one, e.g. 602 against
			// 600 in portrait.
			Assert.Equal(bar + 2, list.ScrollBarForeGround.transform.localScale.y);
			Assert.DoesNotContain("NewsList", RunHere("key Escape\nscene"));
		}
	}

	[Fact]
	public void ListItemsShowTheCatalogueAndDownloadTheirApp()
	{
		Home();
		string output = RunHere("click ZALRIVIAMoreGames\nwait 0.2\nshow Item(Clone)/title\nclick Item(Clone)\n"
			+ "click ZALRIVIANews\nwait 0.2\nshow Item(Clone)/title\nclick Item(Clone)");
		Assert.Contains("MoreGamesList(Clone)/PanelItems/Item(Clone)/title active=True pos=(0.0, 90.0, 0.0) text=\"Sample game\"", output);
		// Index 0 is the item click in the more-games list and index 1 the one in the news list.
		Assert.Contains("[url] market://details?id=sample.app", After(output, "click Item(Clone)", 0));
		Assert.Contains("NewsList(Clone)/PanelItems/Item(Clone)/title active=True pos=(0.0, 90.0, 0.0) text=\"Sample news\"", output);
		Assert.Contains("[url] market://details?id=sample.news", After(output, "click Item(Clone)", 1));
	}

	[Fact]
	public void AppOfTheDayFromThePluginOpensThePromoDialog()
	{
		Home();
		// Before the plugin message the button opens nothing; after it the button opens
		// PromoDialog, whose Download prints the url that was sent.
		string output = RunHere("click NGUIButtonAppOfTheDayAndroid\nscene\nsend Plugin Zalrivia_AppOfTheDayReady market://details?id=day.app\n"
			+ "click NGUIButtonAppOfTheDayAndroid\nscene\nclick Download\nscene\nclick NGUIButtonAppOfTheDayAndroid\nclick PromoDialog(Clone)/Close\nscene");
		Assert.DoesNotContain("PromoDialog", After(output, "scene", 0));	// no app of the day yet
		Assert.Contains("  PromoDialog(Clone)", After(output, "scene", 1));
		Assert.Contains("[url] market://details?id=day.app", After(output, "click Download"));
		Assert.DoesNotContain("PromoDialog", After(output, "scene", 2));
		// Closing the dialog prints no url.
		Assert.DoesNotContain("[url]", After(output, "click PromoDialog(Clone)/Close"));
		Assert.DoesNotContain("PromoDialog", After(output, "scene", 3));
	}

	[Fact]
	public void IconsAreDownloadedCachedAsFilesAndLoadedFromThem()
	{
		// A 3x2 image, so a texture of exactly that size shows the icon came from these bytes.
		byte[] png = new Texture2D(3, 2, TextureFormat.ARGB32, false).EncodeToPNG();
		string site, data = Home();
		List<UITexture> icons;
		// The site answers only /icon.png and gives 404 for any other path; it is disposed before
		// the second Icons call.
		using (Server.Site(r => r.Url.AbsolutePath == "/icon.png" ? png : null, out site))
		{
			// Three apps: one icon the site serves, one it answers with 404, and one with an empty
			// icon.
			zalrivia.Instance.moreGames = new[] { "icon.png", "missing.png", null }
				.Select(icon => new ZalriviaApp { title = "t", url = "market://details?id=a", icon = icon == null ? "" : site + icon }).ToList();
			icons = Icons();
		}
		List<UITexture> Icons()
		{
			RunHere("click ZALRIVIAMoreGames\nwait 0.2");
			Transform items = UnityEngine.Object.FindObjectOfType<ZALRIVIAMoreGamesBase>().PanelItems.transform;
			// Skip(1) leaves out the first child, so icons[0], icons[1] and icons[2] line up with
			// the three apps in order.
			return items.Cast<Transform>().Skip(1).Select(t => t.GetComponent<ZALRIVIAMoreGameItem>().icone).ToList();
		}

		// Only the icon found is cached, in a file named by its url's lowercase letters and digits.
		string file = Assert.Single(Directory.GetFiles(data, "http*"));
		Assert.Matches("/http127001[0-9]+iconpng$", file);
		Assert.Equal(png, File.ReadAllBytes(file));
		Assert.Equal((3, 2), (icons[0].mainTexture.width, icons[0].mainTexture.height));
		// The icon that got a 404 is hidden, while the empty one stays shown with no texture.
		Assert.False(icons[1].gameObject.activeSelf);
		Assert.True(icons[2].gameObject.activeSelf);
		Assert.Null(icons[2].mainTexture);

		// The server is gone: the cached icon comes from its file.
		icons = Icons();
		Assert.Equal((3, 2), (icons[0].mainTexture.width, icons[0].mainTexture.height));
		Assert.False(icons[1].gameObject.activeSelf);
		// Opening with FileShare.None succeeds only if no open handle still holds the cache file.
		using (File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }	// read and let go
	}
}
