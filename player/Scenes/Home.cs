/*
 * Builds the home menu, the loading screen, the intro cinematic and the level-selection scene as
 * GameObjects with the components and names their scripts look for. Home cube buttons come from
 * HomeButton, which gives each one a Rigidbody without gravity and a BoxCollider before its
 * HomeButtonScript. MenuScene also calls Promotion, which fills the cross-promotion SDK's instance
 * with one sample app and one sample news entry and builds its list and dialog prefabs, with the
 * item templates inactive. Icons is set before any scene is built and prefixes those sample icon
 * paths.
 */
using System.Collections.Generic;
using UnityEngine;

// Home, loading screen, intro cinematic and level selection.
public static partial class Scenes
{
	static void MenuScene()
	{
		Managers();
		HomeCamera();
		// The three home cubes are top-level objects, each with its own button type.
		HomeButton(new GameObject("ButtonPlay"), HomeButtonScript.ButtonType.Play);
		HomeButton(new GameObject("ButtonLevelEditor"), HomeButtonScript.ButtonType.LevelEditor);
		HomeButton(new GameObject("ButtonMoreGames"), HomeButtonScript.ButtonType.MoreGames);

		// The game-services panel: sign in/out, achievements, leaderboards.
		var gpgs = new GameObject("UIGPGS").AddComponent<UIGPGS>();
		// Each game-services button gets its own sprite as background and a Label child.
		gpgs.connection = GPGS(gpgs.gameObject, "GPGSConnection", GlobalEnums.enumGPGSButton.Connection);
		gpgs.achievements = GPGS(gpgs.gameObject, "GPGSAchievements", GlobalEnums.enumGPGSButton.Achievements);
		gpgs.leaderboard = GPGS(gpgs.gameObject, "GPGSLeaderboard", GlobalEnums.enumGPGSButton.Leaderboard);
		Promotion();
	}

	// Where the sample catalogue's icons are fetched from (--icons); none by default.
	public static string Icons = "";
	/// <summary>
	/// An empty Icons gives an empty path; otherwise, Icons "art" and file "game.png" give
	/// "art/game.png".
	/// </summary>
	static string Icon(string file) { return Icons == "" ? "" : Icons + "/" + file; }

	// The cross-promotion SDK's UI: its buttons, the icon cache, its prefabs, and a sample catalogue.
	static void Promotion()
	{
		new GameObject("ZALRIVIAImgCacheManager").AddComponent<ZALRIVIAImgCacheManager>();
		// The four promotion buttons are top-level objects; the app-of-the-day button also gets
		// AppOfTheDayU5 and ZALRIVIAAppOfDayBase.
		Promo(new GameObject("ZALRIVIAMoreGames"), ZALRIVIAButton.enumZALRIVIAButonType.MoreGames);
		Promo(new GameObject("ZALRIVIANews"), ZALRIVIAButton.enumZALRIVIAButonType.ZALRIVIANews);
		Promo(new GameObject("ZALRIVIALogo"), ZALRIVIAButton.enumZALRIVIAButonType.RenriVanLogo);
		GameObject day = Promo(new GameObject("NGUIButtonAppOfTheDayAndroid"), ZALRIVIAButton.enumZALRIVIAButonType.AppOfDay);
		day.AddComponent<AppOfTheDayU5>();
		day.AddComponent<ZALRIVIAAppOfDayBase>();

		zalrivia sdk = zalrivia.Instance;
		// Each catalogue holds one fixed sample entry, with its icon path from Icon.
		sdk.moreGames = new List<ZalriviaApp> { new ZalriviaApp { title = "Sample game", descr = "A game", date = "2014-01-01", url = "market://details?id=sample.app", pname = "sample.app", icon = Icon("game.png") } };
		sdk.news = new List<ZalriviaApp> { new ZalriviaApp { title = "Sample news", descr = "A news", date = "2014-01-02", url = "market://details?id=sample.news", pname = "sample.news", icon = Icon("news.png") } };

		sdk.moreGamesList = Host.Prefab("MoreGamesList");
		var more = sdk.moreGamesList.AddComponent<ZALRIVIAMoreGamesBase>();
		// PromoList fills the list script's UI panel, scrollbar parts and loading object through
		// out parameters and returns the items panel, under which the item template is made.
		more.PanelItems = PromoList(sdk.moreGamesList, out more.PanelUI, out more.ScrollBarBackGround, out more.ScrollBarForeGround, out more.LoadingObj);
		var game = Host.Child(more.PanelItems.gameObject, "Item").AddComponent<ZALRIVIAMoreGameItem>();
		PromoItem(game.gameObject, out game.title, out game.descr, out game.date, out game.icone);

		sdk.newsList = Host.Prefab("NewsList");
		var news = sdk.newsList.AddComponent<ZALRIVIANewsBase>();
		news.PanelItems = PromoList(sdk.newsList, out news.PanelUI, out news.ScrollBarBackGround, out news.ScrollBarForeGround, out news.LoadingObj);
		var item = Host.Child(news.PanelItems.gameObject, "Item").AddComponent<ZALRIVIANewsItem>();
		PromoItem(item.gameObject, out item.title, out item.descr, out item.date, out item.icone);

		// The promotion dialog prefab has only Download and Close buttons.
		sdk.promoDialog = Host.Prefab("PromoDialog");
		Promo(Host.Child(sdk.promoDialog, "Download"), ZALRIVIAButton.enumZALRIVIAButonType.OpenFromPromoDialog);
		Promo(Host.Child(sdk.promoDialog, "Close"), ZALRIVIAButton.enumZALRIVIAButonType.Close);
	}

	static GameObject Promo(GameObject go, ZALRIVIAButton.enumZALRIVIAButonType type)
	{
		// Returns the same object, so calls can be nested or their result kept.
		go.AddComponent<ZALRIVIAButton>().ZALRIVIAButtonType = type;
		return go;
	}

	static UIPanel PromoList(GameObject list, out UIPanel ui, out GameObject back, out GameObject fore, out GameObject loading)
	{
		// Every list also gets a Close button, which no field keeps.
		ui = Host.Child(list, "PanelUI").AddComponent<UIPanel>();
		back = Host.Child(list, "ScrollBarBackGround");
		fore = Host.Child(list, "ScrollBarForeGround");
		loading = Host.Child(list, "LoadingObj");
		Promo(Host.Child(list, "Close"), ZALRIVIAButton.enumZALRIVIAButonType.Close);
		return Host.Child(list, "PanelItems").AddComponent<UIPanel>();
	}

	// An item template: inactive, cloned once an app.
	static void PromoItem(GameObject item, out UILabel title, out UILabel descr, out UILabel date, out UITexture icone)
	{
		// The children are named title, descr, date and icone; the out parameters let each item
		// script keep them.
		title = Host.Child(item, "title").AddComponent<UILabel>();
		descr = Host.Child(item, "descr").AddComponent<UILabel>();
		date = Host.Child(item, "date").AddComponent<UILabel>();
		icone = Host.Child(item, "icone").AddComponent<UITexture>();
		item.SetActive(false);
	}

	static void SceneLoading()
	{
		// The loading scene holds only the loading screen script.
		new GameObject("LoadingScreen").AddComponent<LoadingScreenScript>();
	}

	// What CannonExplosion's animation events and CinematicButton find.
	static void Cinematic()
	{
		Managers();
		// The cinematic camera has CameraCinematic001 alongside its Camera.
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraCinematic001>();

		var cannon = new GameObject("Cannon");
		cannon.AddComponent<AudioSource>();
		// The cannon's explosion is the Explosion prefab's transform, and the AudioSource sits
		// beside it.
		cannon.AddComponent<CannonExplosion>().explosion = Host.Prefab("Explosion").transform;
		foreach (string boat in new[] { "BubbleBlastInBoatCannon", "BubbleBlastInBoatCannon002" })
		{
			// Both boat bubbles are built hidden: the body renderer, the sphere collider and both
			// eye renderers are disabled.
			GameObject body = Host.Child(new GameObject(boat), "BBBody");
			body.AddComponent<MeshRenderer>().enabled = false;
			body.AddComponent<SphereCollider>().enabled = false;
			foreach (string eye in new[] { "BBEye1", "BBEye2" })
				Host.Child(body, eye).AddComponent<MeshRenderer>().enabled = false;
		}

		GameObject cube = Host.Child(new GameObject("BubbleBlastRectangleAffraid"), "CubeBody");
		cube.AddComponent<BBCubeScript>();
		// Each eye of the rectangle's cube body gets a BBSourcil child.
		foreach (string eye in new[] { "BBEyeLeft", "BBEyeRight" })
			Host.Child(Host.Child(cube, eye), "BBSourcil");

		// The cage the cinematic breaks, and the freed bubble it throws.
		GameObject cage = Host.Child(new GameObject("CageWithBB"), "BoxCage");
		var explosion = cage.AddComponent<CageExplosion>();
		explosion.Sparkles = Host.Prefab("Sparkles");
		// The bounce material is a PhysicMaterial known only by its name.
		explosion.BouncyEffect = new PhysicMaterial { name = "Bouncy" };
		explosion.BubbleBlast = Host.Prefab("BubbleBlast");
		// The freed bubble's body and its BBPoids child each get a Rigidbody and a SphereCollider,
		// so the weight is a separate body under the first.
		GameObject freed = Host.Child(explosion.BubbleBlast, "BBBody");
		freed.AddComponent<Rigidbody>();
		freed.AddComponent<SphereCollider>();
		GameObject weight = Host.Child(freed, "BBPoids");
		weight.AddComponent<Rigidbody>();
		weight.AddComponent<SphereCollider>();
		foreach (string part in new[] { "BubbleBlastInCage", "CageBarreau", "CageHaut", "CageBas" })
			Host.Child(cage, part);
		// Only CageCollider has a collider and a tag; the four other cage parts are empty
		// children.
		GameObject bars = Host.Child(cage, "CageCollider");
		bars.tag = "CageCollider";
		bars.AddComponent<BoxCollider>();

		// The skip button is a top-level CinematicButton of type SkipCinematic.
		new GameObject("SkipCinematic").AddComponent<CinematicButton>().buttonType = GlobalEnums.enumGUICinematicButton.SkipCinematic;
	}

	// The camera shows one world panel at a time (LevelSelectionSceneScript); the panel template
	// holds what LevelSelectionScript and the cubes' HomeButtonScript find.
	static void MenuSceneLevel()
	{
		Managers();
		GameObject camera = HomeCamera();

		GameObject panel = Host.Prefab("WorldPanel");
		// The panel template carries LevelSelectionScript, which the camera's
		// LevelSelectionSceneScript holds as worldPanelPrefab.
		var world = panel.AddComponent<LevelSelectionScript>();
		camera.AddComponent<LevelSelectionSceneScript>().worldPanelPrefab = world;

		// The level cube template: cloned once a level, then destroyed.
		GameObject cube = Host.Child(panel, "BubbleBlastSquareLevel");
		HomeButtonScript level = HomeButton(Host.Child(cube, "CubeBody"), HomeButtonScript.ButtonType.Level);
		// The level cube is tagged CubeSelectLevel and gets a renderer with the CubeLevel
		// material; the gray material and the four star materials are kept on the script.
		level.gameObject.tag = "CubeSelectLevel";
		level.gameObject.AddComponent<MeshRenderer>().material = HomeMaterial("CubeLevel");
		level.materialCubeGray = HomeMaterial("CubeGray");
		level.materialStar0 = HomeMaterial("Star0");
		level.materialStar1 = HomeMaterial("Star1");
		level.materialStar2 = HomeMaterial("Star2");
		level.materialStar3 = HomeMaterial("Star3");
		Host.Child(level.gameObject, "TxtLevelNumWhite").AddComponent<UILabel>();
		Host.Child(level.gameObject, "BBEyeLeft");
		Host.Child(level.gameObject, "BBEyeRight");
		// Stars starts with the same Star0 material instance the script holds; the lock renderer
		// starts disabled and VideoImage starts inactive.
		Host.Child(level.gameObject, "Stars").AddComponent<MeshRenderer>().material = level.materialStar0;
		Host.Child(level.gameObject, "Lock").AddComponent<MeshRenderer>().enabled = false;
		level.VideoImage = Host.Child(level.gameObject, "VideoImage");
		level.VideoImage.SetActive(false);

		HomeButton(Host.Child(panel, "WorldPrevious"), HomeButtonScript.ButtonType.WorldPrevious);
		// WorldNext gets a WorldNextSparks child, while WorldPrevious gets nothing extra.
		Host.Child(HomeButton(Host.Child(panel, "WorldNext"), HomeButtonScript.ButtonType.WorldNext).gameObject, "WorldNextSparks");

		GameObject more = Host.Child(HomeButton(Host.Child(Host.Child(panel, "BubbleBlastRectangleGetMoreLevels"), "CubeBody"),
			HomeButtonScript.ButtonType.GetFullVersionInLevelScene).gameObject, "txtFullVersion");
		// The get-more cube's body is tagged CubeGetFullVersion, and its txtFullVersion child
		// carries its own tag and a CCText, whose text Show prints.
		more.transform.parent.tag = "CubeGetFullVersion";
		more.tag = "txtFullVersion";
		more.AddComponent<CCText>();

		// The world panel's UI root holds the world name, the locked note, the star count label
		// and image, and the home button.
		world.uiRootSelection = Host.Child(panel, "UIRootSelection").AddComponent<UIRoot>();
		world.txtWorld = Host.Child(world.uiRootSelection.gameObject, "txtWorld").AddComponent<UILabel>();
		world.txtWorldLocked = Host.Child(world.uiRootSelection.gameObject, "txtWorldLocked").AddComponent<UILabel>();
		world.txtStarsCount = Host.Child(world.uiRootSelection.gameObject, "txtStarsCount").AddComponent<UILabel>();
		world.StarsCountImg = Host.Child(world.uiRootSelection.gameObject, "StarsCountImg");
		world.ButtonHome = Host.Child(world.uiRootSelection.gameObject, "ButtonHome");
	}

	static GameObject HomeCamera()
	{
		// The camera is returned so MenuSceneLevel can add LevelSelectionSceneScript to it.
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.AddComponent<HomeCameraScript>();
		return camera;
	}

	// A cube button that a bubble (BBBody) knocks over.
	static HomeButtonScript HomeButton(GameObject go, HomeButtonScript.ButtonType type)
	{
		// Gravity is off, so the cube does not fall on its own; the BoxCollider is what a bubble
		// hits.
		go.AddComponent<Rigidbody>().useGravity = false;
		go.AddComponent<BoxCollider>();
		var button = go.AddComponent<HomeButtonScript>();
		button.buttonType = type;
		return button;
	}

	static GPGSButton GPGS(GameObject panel, string name, GlobalEnums.enumGPGSButton type)
	{
		GameObject go = Host.Child(panel, name);
		var button = go.AddComponent<GPGSButton>();
		button.type = type;
		button.background = go.AddComponent<UISprite>();
		button.label = Host.Child(go, "Label").AddComponent<UILabel>();
		return button;
	}

	static Material HomeMaterial(string name)
	{
		// A bare material whose name is its only content.
		return new Material { name = name };
	}
}
