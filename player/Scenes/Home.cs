using UnityEngine;

// Home, loading screen, intro cinematic and level selection.
public static partial class Scenes
{
	static void MenuScene()
	{
		Managers();
		HomeCamera();
		HomeButton(new GameObject("ButtonPlay"), HomeButtonScript.ButtonType.Play);
		HomeButton(new GameObject("ButtonLevelEditor"), HomeButtonScript.ButtonType.LevelEditor);
		HomeButton(new GameObject("ButtonMoreGames"), HomeButtonScript.ButtonType.MoreGames);

		// The game-services panel: sign in/out, achievements, leaderboards.
		var gpgs = new GameObject("UIGPGS").AddComponent<UIGPGS>();
		gpgs.connection = GPGS(gpgs.gameObject, "GPGSConnection", GlobalEnums.enumGPGSButton.Connection);
		gpgs.achievements = GPGS(gpgs.gameObject, "GPGSAchievements", GlobalEnums.enumGPGSButton.Achievements);
		gpgs.leaderboard = GPGS(gpgs.gameObject, "GPGSLeaderboard", GlobalEnums.enumGPGSButton.Leaderboard);
	}

	static void SceneLoading()
	{
		new GameObject("LoadingScreen").AddComponent<LoadingScreenScript>();
	}

	// What CannonExplosion's animation events and CinematicButton find.
	static void Cinematic()
	{
		Managers();
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraCinematic001>();

		var cannon = new GameObject("Cannon");
		cannon.AddComponent<AudioSource>();
		cannon.AddComponent<CannonExplosion>().explosion = Host.Prefab("Explosion").transform;
		foreach (string boat in new[] { "BubbleBlastInBoatCannon", "BubbleBlastInBoatCannon002" })
		{
			GameObject body = Host.Child(new GameObject(boat), "BBBody");
			body.AddComponent<MeshRenderer>().enabled = false;
			body.AddComponent<SphereCollider>().enabled = false;
			foreach (string eye in new[] { "BBEye1", "BBEye2" })
				Host.Child(body, eye).AddComponent<MeshRenderer>().enabled = false;
		}

		GameObject cube = Host.Child(new GameObject("BubbleBlastRectangleAffraid"), "CubeBody");
		cube.AddComponent<BBCubeScript>();
		foreach (string eye in new[] { "BBEyeLeft", "BBEyeRight" })
			Host.Child(Host.Child(cube, eye), "BBSourcil");

		// The cage the cinematic breaks, and the freed bubble it throws.
		GameObject cage = Host.Child(new GameObject("CageWithBB"), "BoxCage");
		var explosion = cage.AddComponent<CageExplosion>();
		explosion.Sparkles = Host.Prefab("Sparkles");
		explosion.BouncyEffect = new PhysicMaterial { name = "Bouncy" };
		explosion.BubbleBlast = Host.Prefab("BubbleBlast");
		GameObject freed = Host.Child(explosion.BubbleBlast, "BBBody");
		freed.AddComponent<Rigidbody>();
		freed.AddComponent<SphereCollider>();
		GameObject weight = Host.Child(freed, "BBPoids");
		weight.AddComponent<Rigidbody>();
		weight.AddComponent<SphereCollider>();
		foreach (string part in new[] { "BubbleBlastInCage", "CageBarreau", "CageHaut", "CageBas" })
			Host.Child(cage, part);
		GameObject bars = Host.Child(cage, "CageCollider");
		bars.tag = "CageCollider";
		bars.AddComponent<BoxCollider>();

		new GameObject("SkipCinematic").AddComponent<CinematicButton>().buttonType = GlobalEnums.enumGUICinematicButton.SkipCinematic;
	}

	// The camera shows one world panel at a time (LevelSelectionSceneScript); the panel template
	// holds what LevelSelectionScript and the cubes' HomeButtonScript find.
	static void MenuSceneLevel()
	{
		Managers();
		GameObject camera = HomeCamera();

		GameObject panel = Host.Prefab("WorldPanel");
		var world = panel.AddComponent<LevelSelectionScript>();
		camera.AddComponent<LevelSelectionSceneScript>().worldPanelPrefab = world;

		// The level cube template: cloned once a level, then destroyed.
		GameObject cube = Host.Child(panel, "BubbleBlastSquareLevel");
		HomeButtonScript level = HomeButton(Host.Child(cube, "CubeBody"), HomeButtonScript.ButtonType.Level);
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
		Host.Child(level.gameObject, "Stars").AddComponent<MeshRenderer>().material = level.materialStar0;
		Host.Child(level.gameObject, "Lock").AddComponent<MeshRenderer>().enabled = false;
		level.VideoImage = Host.Child(level.gameObject, "VideoImage");
		level.VideoImage.SetActive(false);

		HomeButton(Host.Child(panel, "WorldPrevious"), HomeButtonScript.ButtonType.WorldPrevious);
		Host.Child(HomeButton(Host.Child(panel, "WorldNext"), HomeButtonScript.ButtonType.WorldNext).gameObject, "WorldNextSparks");

		GameObject more = Host.Child(HomeButton(Host.Child(Host.Child(panel, "BubbleBlastRectangleGetMoreLevels"), "CubeBody"),
			HomeButtonScript.ButtonType.GetFullVersionInLevelScene).gameObject, "txtFullVersion");
		more.transform.parent.tag = "CubeGetFullVersion";
		more.tag = "txtFullVersion";
		more.AddComponent<CCText>();

		world.uiRootSelection = Host.Child(panel, "UIRootSelection").AddComponent<UIRoot>();
		world.txtWorld = Host.Child(world.uiRootSelection.gameObject, "txtWorld").AddComponent<UILabel>();
		world.txtWorldLocked = Host.Child(world.uiRootSelection.gameObject, "txtWorldLocked").AddComponent<UILabel>();
		world.txtStarsCount = Host.Child(world.uiRootSelection.gameObject, "txtStarsCount").AddComponent<UILabel>();
		world.StarsCountImg = Host.Child(world.uiRootSelection.gameObject, "StarsCountImg");
		world.ButtonHome = Host.Child(world.uiRootSelection.gameObject, "ButtonHome");
	}

	static GameObject HomeCamera()
	{
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.AddComponent<HomeCameraScript>();
		return camera;
	}

	// A cube button that a bubble (BBBody) knocks over.
	static HomeButtonScript HomeButton(GameObject go, HomeButtonScript.ButtonType type)
	{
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
		return new Material { name = name };
	}
}
