/*
 * Checks the community features by scripting the player through PlayerSession runs against a local
 * Server, whose Api address goes in with --api, then reading the printed output with After and
 * Count and the server's Log and Get answers. Share puts levels on the server the way the game
 * posts them, and can accept them through moderation. Prefs and Full build sessions with a seeded
 * prefs file or a bought full edition. The last test instead loads MondeSelection in-process
 * against a Site that answers from a dictionary, then sets the shared GlobalVars menu state back
 * in its finally block.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;
using static PlayerSession;

// The community: shared levels, moderation, the four lists and favourites, against the server stand-in.
public class CommunityTests
{
	// ---- the jobs, driven from the player ----

	// Two levels told apart by one piece.
	const string WithBarrel = EditorTests.GoodLevel, WithGift = EditorTests.Cages + "GiftBoxBlue,h,8,1,-10,1,0,0,0,1,1,1\n";
	/// <summary>
	/// The tests expect this colour on the background of the community tab that is open, as checked
	/// for Popular and Favorites after returning to the menu.
	/// </summary>
	const string Blue = "RGBA(0.000, 0.741, 1.000, 1.000)";



	// A session whose prefs file holds these keys (string values).
	static PlayerSession Prefs(params (string key, string value)[] entries)
	{
		// Each pair becomes one prefs entry through Pref. For example, a lvlCreated line of Mine,
		// 101, dev, Ann plus WithBarrel under key 101 starts a player with one created level,
		// listed by name, id, device and user, whose text is stored under its id.
		return new PlayerSession(string.Concat(entries.Select(e => Pref(e.key, e.value))));
	}

	// A session of the full edition: bought by the test's own store answer.
	static PlayerSession Full()
	{
		var s = new PlayerSession();
		s.StartHere();
		// The purchase is handed straight to the plugin and checked through its log line, so a
		// purchase that did not register fails here rather than in the later runs that need the
		// full edition.
		Assert.Contains("onBuyAndroid : InAppBuyed", Capture(() => PluginScript.Instance.transactionOk("6/ANDROID_PRODUCT_ID")));
		return s;
	}

	// A level shared as the game shares it, then accepted by moderation when asked.
	static void Share(Server server, string id, string name, string user, string text, bool accept)
	{
		// Newlines become '@' so the whole level text travels as one field. The server's lists
		// give one level per line as user;name;id;text, and the game turns each '@' back into a
		// newline. The device id here is derived from the level id.
		server.Post("levelsave", "gi", "dev" + id, "li", id, "ln", name, "un", user, "lt", text.Replace("\n", "@"), "fs", "1");
		// Without acceptance the level stays in getValidationList, the admin tab's list, and out
		// of the public lists.
		if (accept)
			server.Post("validation", "li", id, "action", "1");
	}

	/// <summary>
	/// Names which of the two pieces that tell WithBarrel and WithGift apart the nth scene dump
	/// holds, after asserting the dump is of the test scene; "none" when it has neither.
	/// </summary>
	static string Pieces(string output, int nth)
	{
		string scene = After(output, "scene", nth);
		Assert.Contains("scene SceneTestEditor", scene);
		string[] roots = scene.Split('\n');
		// Root objects are listed one per line with a two-space indent, so an exact line match
		// ignores children and names that merely contain the piece's name.
		return roots.Contains("  Barrel") ? "barrel" : roots.Contains("  GiftBoxBlue") ? "gift" : "none";
	}

	/// <summary>
	/// Each cloned community list entry has this name; show and click reach an entry by it, with
	/// its parts below it as a path.
	/// </summary>
	const string Item = "ItemCommunity(Clone)";

	[Fact]
	public void ALevelSharedFromTheEditorReachesModeration()
	{
		using (var server = new Server())
		{
			// The first run opens level 101 in the editor, saves it and answers the share question
			// with the left button, which shares it.
			PlayerSession s = Prefs(("lvlCreated", "Mine\t101\tdev\tAnn\n"), ("101", WithBarrel));
			string output = s.Run("load MondeSelection\nclick BtnLoadLevel\nwait 1.2\nclick Item(Clone)\nframes 2\nclick BtnSaveFile\nwait 0.6\n"
				+ "click BtnSave\nwait 0.6\nclick PanelDialog\nwait 1.2\nclick PanelAsk/BtnLeft\nwait 0.6\nshow PanelDialog/Label2\n", "--api", server.Api);
			Assert.Contains("text=\"Your level will be share to the community\"", After(output, "show PanelDialog/Label2"));
			// The admin tab is hidden, so its list is loaded by sending loadAdmin to the panel
			// directly.
			output = s.Run("load MondeSelection\nclick BtnCommunity\nframes 2\nshow TabAdmin\nshow Nothing\nsend PanelCommunity loadAdmin\nframes 2\n"
				+ "show Nothing\nshow " + Item + "/LabelName\nshow " + Item + "/LabelUser\nshow " + Item + "/Icon\nshow " + Item + "/Delete\n", "--api", server.Api);
			// Awaiting moderation: not in Last, listed (unnumbered) in the hidden admin tab's list.
			Assert.Contains("active=False", After(output, "show TabAdmin"));
			// Before loadAdmin the Last list is empty, since nothing has been accepted, so the
			// Nothing notice shows; after it, the admin list has the level and the notice goes.
			Assert.Contains("active=True", After(output, "show Nothing", 0));
			Assert.Contains("active=False", After(output, "show Nothing", 1));
			Assert.Contains("text=\"Mine\"", After(output, "show " + Item + "/LabelName"));
			Assert.Contains("text=\"by Ann\"", After(output, "show " + Item + "/LabelUser"));
			// Admin entries carry the Last icon and, unlike favourites, no delete button.
			Assert.Contains("texture=IconLast", After(output, "show " + Item + "/Icon"));
			Assert.Contains("active=False", After(output, "show " + Item + "/Delete"));
			Assert.DoesNotContain("[error]", output);
		}
	}

	[Fact]
	public void ModerationValidatesOrRefusesOnceThenGoesBack()
	{
		using (var server = new Server())
		{
			// Both levels wait for moderation, and the admin list shows First before Second, so
			// the first entry opened is the barrel level.
			Share(server, "1", "First", "Ann", WithBarrel, false);
			Share(server, "2", "Second", "Bob", WithGift, false);
			// Opens the first admin entry in the test scene and waits out the intro, after which
			// the right and centre switch buttons read Refuse and Validate.
			string moderate = "load MondeSelection\nclick BtnCommunity\nframes 2\nsend PanelCommunity loadAdmin\nframes 2\nclick " + Item + "\nframes 2\nscene\nwait 6\n"
				+ "show SwitchButtonRight\nshow SwitchButtonCenter\n";
			// Of the three answers only the first counts, as the single validation post shows. The
			// scene dumps after 0.8 s and a further 0.4 s show that the return to MondeSelection
			// falls between them.
			string output = new PlayerSession().Run(moderate + "click ButtonCenter\nclick ButtonRight\nclick ButtonCenter\nwait 0.8\nscene\nwait 0.4\nscene\n"
				+ "show PanelCommunity\nshow " + Item + "/LabelName\n", "--api", server.Api);
			Assert.Equal("barrel", Pieces(output, 0));
			Assert.Contains("texture=Refuse", After(output, "show SwitchButtonRight"));
			Assert.Contains("texture=Validate", After(output, "show SwitchButtonCenter"));
			Assert.Contains("scene SceneTestEditor", After(output, "scene", 1));
			Assert.Contains("scene MondeSelection", After(output, "scene", 2));
			// Back on the community's Last tab, where the validated level now is.
			Assert.Contains("active=True", After(output, "show PanelCommunity"));
			Assert.Contains("text=\"1. First\"", After(output, "show " + Item + "/LabelName"));
			Assert.Equal(1, Count(server.Log, "POST /api?type=validation -> 200"));

			// The second run refuses with the right button first; the centre click after it is
			// ignored, so only one more validation post is logged.
			output = new PlayerSession().Run(moderate + "click ButtonRight\nclick ButtonCenter\nwait 1.2\nscene\n", "--api", server.Api);
			Assert.Equal("gift", Pieces(output, 0));
			Assert.Contains("scene MondeSelection", After(output, "scene", 1));
			Assert.Equal(2, Count(server.Log, "POST /api?type=validation -> 200"));
			// Both levels are decided, so nothing is left to moderate, and only the accepted First
			// reaches the Last list.
			Assert.Equal("", server.Get("getValidationList"));
			Assert.StartsWith("Ann;First;1;", server.Get("getLastSharedLevels"));
			Assert.DoesNotContain("Second", server.Get("getLastSharedLevels"));
			Assert.DoesNotContain("[error]", output);
		}
	}

	[Fact]
	public void TheListsLoadOnceAreKeptAndSayWhenEmptyOrOffline()
	{
		// Opens the community on Last, then visits Popular, Last and Popular again, reading the
		// empty notice, the offline notice and the first entry's labels along the way.
		string browse = "load MondeSelection\nclick BtnCommunity\nframes 2\nshow Nothing\nshow CheckInternet\nshow " + Item + "/LabelName\n"
			+ "click TabPopular\nframes 2\nshow " + Item + "/LabelName\nshow " + Item + "/LabelUser\nclick TabLast\nframes 2\nclick TabPopular\nframes 2\n";
		using (var server = new Server())
		{
			var s = new PlayerSession();
			string output = s.Run(browse, "--api", server.Api);
			Assert.Contains("active=True", After(output, "show Nothing"));
			Assert.Contains("active=False", After(output, "show CheckInternet"));
			// An empty list is asked again at each visit of its tab.
			Assert.Equal(2, Count(server.Log, "getLastSharedLevels -> 200"));
			Assert.Equal(2, Count(server.Log, "getPopularLevels -> 200"));

			// The older level has more favourites: Last is newest first, Popular by favourites.
			Share(server, "1", "Old", "Ann", WithBarrel, true);
			Share(server, "2", "New", "Bob", WithGift, true);
			// Old ends with two favourites and New with one, so Popular puts Old first while Last
			// puts the newer New first.
			server.Post("fav", "li", "1", "gi", "x");
			server.Post("fav", "li", "1", "gi", "y");
			server.Post("fav", "li", "2", "gi", "x");
			output = s.Run(browse + "click " + Item + "\nframes 1\nshow PanelDialog/Label2\nscene\nload MondeSelection\nframes 2\n"
				+ "show TabPopular/Background\nshow " + Item + "/LabelName\n", "--api", server.Api);
			// With the levels accepted, the Last list is no longer empty and the notice is hidden.
			Assert.Contains("active=False", After(output, "show Nothing"));
			Assert.Contains("text=\"1. New\"", After(output, "show " + Item + "/LabelName", 0));
			Assert.Contains("text=\"1. Old\"", After(output, "show " + Item + "/LabelName", 1));
			Assert.Contains("text=\"by Ann\"", After(output, "show " + Item + "/LabelUser"));
			// Each Run starts on Last. Opening asks Last once (3) and the first Popular visit asks
			// Popular (3), while the revisits ask nothing since both lists now have entries.
			// Reloading MondeSelection reopens the community on Popular, which asks Popular once
			// more (4).
			Assert.Equal(3, Count(server.Log, "getLastSharedLevels -> 200"));
			Assert.Equal(4, Count(server.Log, "getPopularLevels -> 200"));
			// The lite edition: a Popular item asks for the full version and stays here.
			Assert.Contains("text=\"This feature is available only with full version\"", After(output, "show PanelDialog/Label2"));
			// The scene dump after the click still shows the menu, so the lite edition did not
			// open the level.
			Assert.Contains("scene MondeSelection", After(output, "scene"));
			// Back to the menu, the community opens again on the tab used last.
			Assert.Contains("color=" + Blue, After(output, "show TabPopular/Background"));
			Assert.Contains("text=\"1. Old\"", After(output, "show " + Item + "/LabelName", 2));
			// A third run reaches Last explicitly; its entries are refused to the lite edition
			// too.
			output = s.Run("load MondeSelection\nclick BtnCommunity\nframes 2\nclick TabLast\nframes 2\nclick " + Item + "\nframes 1\nshow PanelDialog/Label2\n", "--api", server.Api);
			Assert.Contains("text=\"This feature is available only with full version\"", After(output, "show PanelDialog/Label2"));
		}
		// With Server.NoServer the lists cannot load: the connection notice shows instead of the
		// empty one, and no entry is created.
		string offline = new PlayerSession().Run(browse, "--api", Server.NoServer);
		Assert.Contains("active=False", After(offline, "show Nothing"));
		Assert.Contains("active=True", After(offline, "show CheckInternet"));
		Assert.Contains("no object", After(offline, "show " + Item + "/LabelName"));
	}

	[Fact]
	public void ACommunityLevelPlaysItsOwnTextFromLastAndPopular()
	{
		using (var server = new Server())
		{
			// Old holds the barrel and New the gift. One favourite makes Old the first Popular
			// entry, while New is the first Last entry.
			Share(server, "1", "Old", "Ann", WithBarrel, true);
			Share(server, "2", "New", "Bob", WithGift, true);
			server.Post("fav", "li", "1", "gi", "x");
			// The full edition may open community levels. The first Last entry is played, the
			// right button returns to the community, and the first Popular entry is played next.
			string output = Full().Run("load MondeSelection\nclick BtnCommunity\nframes 2\nclick " + Item + "\nframes 2\nscene\nwait 6\nclick ButtonRight\nframes 2\n"
				+ "click TabPopular\nframes 2\nclick " + Item + "\nframes 2\nscene\n", "--api", server.Api);
			Assert.Equal("gift", Pieces(output, 0));
			Assert.Equal("barrel", Pieces(output, 1));
			Assert.DoesNotContain("[error]", output);
		}
	}

	[Fact]
	public void AFavouriteIsAddedOnceListedAndDeletedWhenConfirmed()
	{
		using (var server = new Server())
		{
			Share(server, "1", "Shared", "Bob", WithBarrel, true);
			// Opens the first entry and waits out the intro so the in-game buttons are up.
			string play = "click " + Item + "\nframes 2\nwait 6\n";
			// The level is played twice. The first time, the centre button adds it as a favourite
			// and hides itself; the second time, that button is not created at all.
			string output = Full().Run("load MondeSelection\nclick BtnCommunity\nframes 2\n" + play + "show SwitchButtonCenter\nclick ButtonCenter\nframes 1\n"
				+ "show MsgFavAdd\nshow ButtonCenter\nclick ButtonRight\nframes 2\n" + play + "show ButtonCenter\nclick ButtonRight\nframes 2\n"
				+ "click TabFavorites\nframes 1\nshow " + Item + "/LabelName\nshow " + Item + "/Icon\nshow " + Item + "/Delete\n"
				+ "click " + Item + "/Delete\nwait 0.5\nshow PanelAreYouSure/Label\nclick BtnNo\nshow " + Item + "/LabelName\n"
				+ "click " + Item + "/Delete\nwait 0.5\nclick BtnYes\nframes 1\nshow Nothing\nshow " + Item + "/LabelName\nprefs\n", "--api", server.Api);
			Assert.Contains("texture=Favorite", After(output, "show SwitchButtonCenter"));
			Assert.Contains("active=True", After(output, "show MsgFavAdd"));
			Assert.Contains("active=False", After(output, "show ButtonCenter", 0));
			Assert.Contains("no object", After(output, "show ButtonCenter", 1));
			// Only the first play posts the favourite to the server.
			Assert.Equal(1, Count(server.Log, "POST /api?type=fav -> 200"));
			// Favourites are listed by plain name, without the number the Last and Popular lists
			// add.
			Assert.Contains("text=\"Shared\"", After(output, "show " + Item + "/LabelName", 0));
			Assert.Contains("texture=IconFavorite", After(output, "show " + Item + "/Icon"));
			Assert.Contains("active=True", After(output, "show " + Item + "/Delete"));
			Assert.Contains("text=\"Delete this favorite ?\"", After(output, "show PanelAreYouSure/Label"));
			Assert.Contains("text=\"Shared\"", After(output, "show " + Item + "/LabelName", 1));
			Assert.Contains("active=True", After(output, "show Nothing"));
			Assert.Contains("no object", After(output, "show " + Item + "/LabelName", 2));
			// Deleting the only favourite empties lvlFav and removes the level text stored under
			// its id, 1.
			Assert.Contains("lvlFav = \n", After(output, "prefs"));
			Assert.DoesNotContain("\n1 = ", After(output, "prefs"));

			// The player's own level is kept as a favourite without telling the server; a new level has no button.
			output = Prefs(("lvlCreated", "Mine\t101\tdev\tAnn\n"), ("101", WithBarrel)).Run("load MondeSelection\nclick BtnPlayMyLevels\nwait 1.2\nclick Item(Clone)\n"
				+ "frames 2\nwait 6\nclick ButtonCenter\nframes 1\nprefs\n", "--api", server.Api);
			// The player's own level goes into lvlFav as its lvlCreated line, and the favourite
			// post count stays at one.
			Assert.Contains("lvlFav = Mine\t101\tdev\tAnn\n", After(output, "prefs"));
			Assert.Equal(1, Count(server.Log, "POST /api?type=fav -> 200"));
			// A level fresh from the editor has never been saved: the right button reads Edit and
			// no favourite button exists.
			output = new PlayerSession().Run("load MondeSelection\nclick BtnNewLevel\nwait 1.2\nclick BtnSelect\nframes 2\nclick BtnPlay\nwait 0.3\n"
				+ "show SwitchButtonRight\nshow ButtonCenter\n", "--api", server.Api);
			Assert.Contains("texture=Edit", After(output, "show SwitchButtonRight"));
			Assert.Contains("no object", After(output, "show ButtonCenter"));
		}
	}

	[Fact]
	public void BackLeavesThePanelAndALevelComesBackToIt()
	{
		// One favourite, with an empty device field and its text under id 7, and no server. Back
		// and Escape each close the community panel. Then the favourite is played, and the right
		// button, reading Back, returns to the menu with the community panel open on Favorites.
		string output = Prefs(("lvlFav", "Kept\t7\t\tAnn\n"), ("7", WithBarrel)).Run("load MondeSelection\nclick BtnCommunity\nframes 2\n"
			+ "click PanelCommunity/BtnBack\nframes 1\nshow PanelChoice\nshow PanelCommunity\nclick BtnCommunity\nframes 1\nkey Escape\nshow PanelChoice\nshow PanelCommunity\n"
			+ "click BtnCommunity\nclick TabFavorites\nframes 1\nclick " + Item + "\nframes 2\nscene\nwait 6\nshow SwitchButtonRight\nclick ButtonRight\nframes 2\nscene\n"
			+ "show PanelChoice\nshow PanelCommunity\nshow TabFavorites/Background\nshow " + Item + "/LabelName\n", "--api", Server.NoServer);
		// The first two PanelChoice and PanelCommunity readings follow the Back button and the
		// Escape key.
		for (int i = 0; i < 2; i++)
		{
			Assert.Contains("active=True", After(output, "show PanelChoice", i));
			Assert.Contains("active=False", After(output, "show PanelCommunity", i));
		}
		Assert.Equal("barrel", Pieces(output, 0));
		Assert.Contains("texture=Back", After(output, "show SwitchButtonRight"));
		Assert.Contains("scene MondeSelection", After(output, "scene", 1));
		Assert.Contains("active=False", After(output, "show PanelChoice", 2));
		Assert.Contains("active=True", After(output, "show PanelCommunity", 2));
		Assert.Contains("color=" + Blue, After(output, "show TabFavorites/Background"));
		Assert.Contains("text=\"Kept\"", After(output, "show " + Item + "/LabelName"));
	}

	// ---- the rules the jobs rest on (in-process, the player's MondeSelection against fixed answers) ----

	static void Click(string name)
	{
		// OnClick is sent as a button press sends it, and two frames let the panel react, for
		// example by rebuilding its grid. GameObject.Find sees only active objects, so the named
		// object must be showing.
		GameObject.Find(name).SendMessage("OnClick");
		Host.Frames(2);
	}

	[Fact]
	public void ListsAreParsedAndTheItemPoolFollowsThem()
	{
		// Answers are keyed by the request's type parameter. The Last text mixes a blank line, an
		// '@' and an '@@', and Popular starts with a blank line, so the parsing is exercised.
		var answers = new Dictionary<string, string> {
			["getLastSharedLevels"] = "Ann;One;1;a@b\n\nBob;Two;2;c\nCy;Three;3;d@@e\n", ["getPopularLevels"] = "\nBob;Two;2;c", ["getValidationList"] = "" };
		// The current API address is kept so it can be put back in the finally block.
		string api = GlobalVars.Instance.urlApi, site;
		using (Server.Site(r => Encoding.UTF8.GetBytes(answers[r.QueryString["type"]]), out site))
		{
			Fresh();
			// Points the game's requests at the site's handler, which picks its answer by the type
			// parameter.
			GlobalVars.Instance.urlApi = site + "api";
			try
			{
				Host.LoadScene("MondeSelection");
				Host.Frames(2);
				Click("BtnCommunity");
				PanelCommunity panel = UnityEngine.Object.FindObjectOfType<PanelCommunity>();
				Transform grid = panel.grid.transform;
				// Joins the labels of the grid's children in order with '|', so an empty grid
				// gives an empty string.
				string Labels() { return string.Join("|", grid.Cast<Transform>().Select(t => t.GetComponent<ItemCommunity>().labelLvlName.text)); }

				// Blank lines skipped, each '@' a newline of the level text.
				Assert.Equal(new[] { "Ann/One/1/a\nb", "Bob/Two/2/c", "Cy/Three/3/d\n\ne" },
					panel.lasts.Select(l => l.userName + "/" + l.levelName + "/" + l.idLvl + "/" + l.leveltxt));
				// Last entries are numbered from 1 in list order.
				Assert.Equal("1. One|2. Two|3. Three", Labels());
				Click("TabPopular");
				Assert.Equal("1. Two", Labels());
				Click("TabFavorites");
				// No favourite is saved yet, so the Favorites grid is empty.
				Assert.Equal("", Labels());

				// A favourite is deleted by its name: every favourite of that name goes.
				foreach (var (name, id) in new[] { ("Same", "1"), ("Same", "2"), ("Other", "3") })
					PrefManager.Instance.saveFavorite(new LevelNfo { levelName = name, idLvl = id, userName = "Ann", leveltxt = "text" });
				// The tab is clicked again so the grid is rebuilt from the favourites just saved.
				Click("TabFavorites");
				Assert.Equal("Same|Same|Other", Labels());
				// Index 1 is the second Same entry. The frame lets the destroyed items leave the
				// grid before it is read.
				panel.DestroyItem(1);
				Host.Frame();
				Assert.Equal("Other", Labels());
			}
			finally
			{
				// The UI run changed the shared GlobalVars instance, so the API address, the last
				// panel and the last community tab are set back for the tests that follow.
				GlobalVars.Instance.urlApi = api;
				GlobalVars.Instance.lastPanel = GlobalEnums.enumPanel.None;
				GlobalVars.Instance.lastBtnCommunityClicked = GlobalEnums.enumBtnCommunity.Last;
			}
		}
	}
}
