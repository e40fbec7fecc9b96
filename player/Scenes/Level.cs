using GlobalEnums;
using UnityEngine;
using WelnoVan.PauseTypes;

// The level scene; SceneTestEditor is the same scene with GameManager.testEditor on. BaseMonde and GameManager
// sit under "WorldLoader", the root GameManager.ForceLoadLevel keeps for a retry or the next level; the camera,
// island and sea come with the level's world backdrop (see Pieces.cs), so each level load starts the intro.
public static partial class Scenes
{
	static void SceneGameBase() { LevelScene(false); }

	// Builds the level scene and returns the GameManager's object.
	public static GameObject LevelScene(bool testEditor)
	{
		Managers();
		var loader = new GameObject("WorldLoader");
		var monde = loader.AddComponent<BaseMonde>();
		FillPieces(monde);
		monde.target = Host.Prefab("Target");
		monde.target.AddComponent<TargetScript>();
		monde.GoodJobGameObject = LvGoodJob();
		monde.GameOverGameObject = Host.Prefab("GameOverGameObject");
		monde.GameOverGameObject.AddComponent<GameOverScript>();
		LvButton(monde.GameOverGameObject, "ButtonRetry", enumGUIGameButton.Reload).fromGameOver = true;
		LvButton(monde.GameOverGameObject, "ButtonHome", enumGUIGameButton.BackHome);
		monde.GamePausePrefab = Host.Prefab("GamePause");
		LvPauseItem(monde.GamePausePrefab, "BubbleBlastRectangleBtnResume", enumPauseButton.Resume);
		LvPauseItem(monde.GamePausePrefab, "BubbleBlastRectangleBtnMenu", enumPauseButton.BackToHome);
		LvPauseItem(monde.GamePausePrefab, "BubbleBlastRectangleBtnMoreGames", enumPauseButton.MoreGames);

		// The HUD, tutorial, intro clips and pause controller prefabs are GameManager's.
		GameObject managerObject = Host.Child(loader, "GameManager");
		var game = managerObject.AddComponent<GameManager>();
		game.testEditor = testEditor;
		game.baseMonde = monde;
		game.prefabUIRootGui = LvHud();
		game.prefabUITuto = Host.Prefab("UITuto");
		game.prefabUITuto.AddComponent<TutorialManager>();
		Host.Child(game.prefabUITuto, "Step1");
		Host.Child(game.prefabUITuto, "Step2");
		game.CameraStartAnim = new AnimationClip { name = "CameraStartAnim", length = 1.5f };
		game.CameraStartRewind = new AnimationClip { name = "CameraStartRewind", length = 1f };
		// The pause controller freezes the level's pieces (their layer), not the managers, camera, UI or pause menu.
		game.AnimPauseControler = Host.Prefab("AnimPauseControler");
		var pause = game.AnimPauseControler.AddComponent<PauseControlerNix>();
		pause.activeFilterMask = ActiveFilterMask.LayerFilter;
		pause.layerPausing = PauseInclusion.Pause;
		pause.selectedLayers = 1 << PieceLayer;

		return managerObject;
	}

	// The level's HUD: level label, friends left (alive and dead), one icon per bad bubble, and the buttons.
	static GameObject LvHud()
	{
		GameObject root = Host.Prefab("UIRootGUI");
		var gui = root.AddComponent<UIRootGUI>();
		GameObject top = Host.Child(root, "PanelTop");
		gui.PanelTop = top.AddComponent<UIPanel>();
		gui.LabelCurrentLevel = Host.Child(top, "LabelCurrentLevel").AddComponent<UILabel>();
		gui.PanelTopLeft = Host.Child(root, "PanelTopLeft").AddComponent<UIPanel>();
		GameObject right = Host.Child(root, "PanelTopRight");
		gui.PanelTopRight = right.AddComponent<UIPanel>();
		gui.TextureBB1 = LvTexture(right, "TextureBB1");
		gui.TextureBB2 = LvTexture(right, "TextureBB2");
		gui.TextureBB3 = LvTexture(right, "TextureBB3");
		gui.TextureDeadBB1 = LvTexture(right, "TextureDeadBB1");
		gui.TextureDeadBB2 = LvTexture(right, "TextureDeadBB2");
		gui.TextureDeadBB3 = LvTexture(right, "TextureDeadBB3");

		GameObject button = Host.Child(root, "ButtonPause");
		button.AddComponent<GameButtonGUI>().buttonType = enumGUIGameButton.PauseSwitch;
		gui.gamePauseButton = button.AddComponent<GamePauseButton>();
		gui.gamePauseButton.imgPause = LvTexture(button, "Pause");
		gui.gamePauseButton.imgPlay = LvTexture(button, "Play");
		button = Host.Child(root, "ButtonSound");
		button.AddComponent<GameButtonGUI>().buttonType = enumGUIGameButton.SoundSwitch;
		gui.gameSoundButton = button.AddComponent<GameSoundButton>();
		gui.gameSoundButton.imgSoundON = LvTexture(button, "SoundOn");
		gui.gameSoundButton.imgSoundOFF = LvTexture(button, "SoundOff");
		gui.gameReloadButton = LvButton(root, "ButtonReload", enumGUIGameButton.Reload).gameObject;
		gui.gameSkipLevelIntroButton = LvButton(root, "ButtonSkipIntro", enumGUIGameButton.SkipLevelIntro).gameObject;

		gui.prefabbbBadGUI = Host.Prefab("bbBadGUI");
		var icon = gui.prefabbbBadGUI.AddComponent<BBBadGUI>();
		icon.isDead = false; // an icon keeps the state it has: a bad bubble starts alive
		icon.SquareAlive = LvTexture(gui.prefabbbBadGUI, "SquareAlive");
		icon.SquareDead = LvTexture(gui.prefabbbBadGUI, "SquareDead");
		icon.TriangleAlive = LvTexture(gui.prefabbbBadGUI, "TriangleAlive");
		icon.TriangleDead = LvTexture(gui.prefabbbBadGUI, "TriangleDead");
		icon.SquareGlassAlive = LvTexture(gui.prefabbbBadGUI, "SquareGlassAlive");
		icon.SquareGlassDead = LvTexture(gui.prefabbbBadGUI, "SquareGlassDead");
		icon.SquarePirateAlive = LvTexture(gui.prefabbbBadGUI, "SquarePirateAlive");
		icon.SquarePirateDead = LvTexture(gui.prefabbbBadGUI, "SquarePirateDead");
		return root;
	}

	// The win screen: the three friends (saved or lost), their stars, the title and the buttons.
	static GameObject LvGoodJob()
	{
		GameObject root = Host.Prefab("GoodJobGameObject");
		var job = root.AddComponent<GoodJobScript2>();
		job.txtGoodJob = Host.Child(root, "TxtGoodJob").AddComponent<UILabel>();
		GameObject[] stars = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			stars[i] = Host.Child(root, "Star" + (i + 1));
			stars[i].AddComponent<Animation>().clip = new AnimationClip { name = "StarGrow", length = 0.5f };
			stars[i].AddComponent<GoodJobStar>().starNumber = i + 1;
		}
		job.star1 = stars[0];
		job.star2 = stars[1];
		job.star3 = stars[2];
		job.bb1Good = LvFriend(root, "BubbleBlastGoodJob1", 1, stars[0]);
		job.bb2Good = LvFriend(root, "BubbleBlastGoodJob2", 2, stars[1]);
		job.bb3Good = LvFriend(root, "BubbleBlastGoodJob3", 3, stars[2]);
		job.bb1Bad = Host.Child(root, "BubbleBlastGoodJobDead1");
		job.bb2Bad = Host.Child(root, "BubbleBlastGoodJobDead2");
		job.bb3Bad = Host.Child(root, "BubbleBlastGoodJobDead3");
		LvButton(root, "ButtonNext", enumGUIGameButton.NextLevel);
		LvButton(root, "ButtonRetry", enumGUIGameButton.Reload);
		LvButton(root, "ButtonHome", enumGUIGameButton.BackHome);
		return root;
	}

	static GameObject LvFriend(GameObject parent, string name, int number, GameObject star)
	{
		GameObject go = Host.Child(parent, name);
		go.AddComponent<Animation>().clip = new AnimationClip { name = "BBShrink", length = 0.5f };
		var bb = go.AddComponent<GoodJobBB>();
		bb.bbNumber = number;
		bb.star = star;
		return go;
	}

	// A pause-menu item: a body a fired bubble knocks down.
	static void LvPauseItem(GameObject menu, string name, enumPauseButton type)
	{
		GameObject go = Host.Child(menu, name);
		go.AddComponent<BoxCollider>();
		go.AddComponent<Rigidbody>().useGravity = false;
		go.AddComponent<GamePauseButtonManager>().pauseButtonType = type;
	}

	static GameButtonGUI LvButton(GameObject parent, string name, enumGUIGameButton type)
	{
		var button = Host.Child(parent, name).AddComponent<GameButtonGUI>();
		button.buttonType = type;
		return button;
	}

	static UITexture LvTexture(GameObject parent, string name)
	{
		return Host.Child(parent, name).AddComponent<UITexture>();
	}
}
