/*
 * Plays levels through PlayerSession scripts the way a user would: loading SceneGameBase, skipping
 * the intro, tapping, faking contacts with collide and sending messages. It then checks the
 * printed scene, audio, plugin and prefs lines. Ready, LoseAll, Level and Bubbles are reusable
 * script pieces. They bring a level to play, lose it, start a numbered level, or sink n bad
 * bubbles. The tests after the rules marker build small scenes with Host and call GameManager,
 * UIRootGUI, BBBomb and FractureNix directly, to pin down the numbers behind those behaviours.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerSession;

// Playing a level: one test per job, driving the player as a user does, then the rules they rest on.
public class LevelTests
{
	// Skips the intro, steps through the tutorial (levels 1 and 2) and lets its half second pass.
	const string Ready = "click ButtonSkipIntro\nwait 0.5\nkey Escape\nkey Escape\nwait 0.6\n";
	/// <summary>
	/// The levels hold three friend cages, and sinking three cages loses the level. The wait of 1 s
	/// lets the loss play out before the next command.
	/// </summary>
	const string LoseAll = "collide BoxCage Sea\ncollide BoxCage Sea\ncollide BoxCage Sea\nwait 1\n";

	// Level n through the game's own rewarded-video start (UnityAdsManager sets LevelToLoad).
	static string Level(int n) { return "send UnityAdsManager showVideoToStartLevel " + n + "\nwait 0.1\n"; }

	/// <summary>
	/// One sea contact per bad bubble. Level 1 has two bad bubbles, so Bubbles(2) wins it.
	/// </summary>
	static string Bubbles(int n) { return string.Concat(Enumerable.Repeat("collide CubeBody Sea\n", n)); }


	[Fact]
	public void ALevelStartsWithItsPiecesLabelIconsAndIntroAndATapFires()
	{
		// Level 3 is reached through the rewarded-video path, with no saved preferences.
		string output = new PlayerSession().Run(Level(3) + "show ButtonPause\nscene\nshow LabelCurrentLevel\n"
			+ "show bbBad0/SquareAlive\nshow bbBad1/SquarePirateAlive\nshow bbBad2/TriangleAlive\nshow bbBad3\n"
			+ "wait 2.45\nshow Camera\nwait 2.5\nshow Camera\nshow ButtonPause\nshow ButtonSkipIntro\nshow UITuto(Clone)\n"
			+ "tap 640 360\nshow BubbleBlastSquare/CubeBody/BBEyeLeft/BBSourcil\ntap 100 700\n" + LoseAll + "prefs\n");
		// The pause button stays inactive while the intro runs.
		Assert.Contains("active=False", After(output, "show ButtonPause", 0));
		string[] scene = After(output, "scene").Split('\n');
		// Three cages in level 3 means three friends.
		Assert.Equal(3, scene.Count(l => l == "  CageWithBB"));
		foreach (string piece in new[] { "Monde001Night", "BubbleBlastSquare", "BubbleBlastSquarePirate", "BubbleBlastTriangle2x2x1", "RockGray1x1", "Barrel" })
			Assert.Contains("  " + piece, scene);
		Assert.Contains("text=\"1-3\"", After(output, "show LabelCurrentLevel"));
		// One icon per bad bubble, grouped by kind: squares, triangles, then pirates.
		Assert.Contains("bbBad0/SquareAlive active=True pos=(27.0, -20.0, 0.0)", output);
		// The icons step 34 units right from x = 27, giving 27, 61 and 95. The pirate is drawn
		// last although it is bbBad1.
		Assert.Contains("bbBad2/TriangleAlive active=True pos=(61.0, -20.0, 0.0)", output);
		Assert.Contains("bbBad1/SquarePirateAlive active=True pos=(95.0, -20.0, 0.0)", output);
		// Level 3 has three bad bubbles, so there is no fourth icon.
		Assert.Contains("no object bbBad3", output);
		// The intro: the start clip, a full turn around SolCube, then back until Repere shows; then the game is ready.
		Assert.Contains("pos=(0.0, 0.5, 30.0)", After(output, "show Camera", 0));
		Assert.Contains("pos=(-0.0, 0.5, -39.0)", After(output, "show Camera", 1));
		Assert.Contains("active=True", After(output, "show ButtonPause", 1));
		// Level 3's intro ends with neither the skip button nor the tutorial.
		Assert.Contains("no object ButtonSkipIntro", output);
		Assert.Contains("no object UITuto(Clone)", output);
		// Each tap fires a bubble; the one on the bad bubble makes it afraid.
		Assert.Contains("[audio] swingSound", After(output, "tap 640 360"));
		Assert.Contains("rot=(0.0, 0.0, 61.0)", After(output, "show BubbleBlastSquare/CubeBody/BBEyeLeft/BBSourcil"));
		Assert.Contains("[audio] swingSound", After(output, "tap 100 700"));
		// The tap on the bad bubble and the tap at (100, 700) both count as fired bubbles.
		Assert.Contains("sentBubbleBLast = 2", After(output, "prefs"));
	}

	// A level file ending with a newline loads all its pieces all the same.
	[Fact]
	public void ALevelFileEndingWithANewlineLoadsItsPieces()
	{
		// The test edits the level file in the test output folder. finally always writes the old
		// text back, so later tests read the usual file.
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Levels", "Level001.txt"), text = File.ReadAllText(file);
		File.WriteAllText(file, text + "\n");
		try { Assert.Contains("BBEnemyBody: 2", new PlayerSession().Run("load SceneGameBase\ntags BBEnemyBody\n")); }
		finally { File.WriteAllText(file, text); }
	}

	[Fact]
	public void ALevelIsWonWhenTheBadBubblesReachTheSeaAndLostWithTheFriends()
	{
		var session = new PlayerSession();
		// Losing one cage turns off the third alive icon and shows its dead icon. The icons count
		// down from the last one.
		string output = session.Run("load SceneGameBase\n" + Ready + "collide BoxCage Sea\nframes 1\nshow TextureBB3\nshow TextureDeadBB3\n"
			+ "collide CubeBody Sea\nshow bbBad0/SquareDead\n" + Bubbles(1) + "wait 3.9\nshow BoxCage\nshow GoodJobGameObject\nwait 0.2\nshow TxtGoodJob\nprefs\n");
		Assert.Contains("active=False", After(output, "show TextureBB3"));
		Assert.Contains("active=True", After(output, "show TextureDeadBB3"));
		Assert.Contains("active=True", After(output, "show bbBad0/SquareDead"));
		// The win holds two youpi sounds, matching the "saved : 2" line below.
		string won = After(output, "wait 3.9");
		Assert.Equal(2, won.Split('\n').Count(l => l == "[audio] youpiSound"));
		Assert.Contains("[audio] jingleWIN", won);
		Assert.Contains("active=False", After(output, "show BoxCage"));
		Assert.Contains("no object GoodJobGameObject", output);
		string result = After(output, "wait 0.2");
		// Two friends saved give 2 stars on level 1. The total-stars leaderboard gets that 2.
		Assert.Contains("EndLevel/0001/Stars/2", result);
		Assert.Contains("saved : 2", result);
		Assert.Contains("[plugin] GameServices.Leaderboards.submitScore LEADERBOARD_ID_TotalStars 2", result);
		Assert.Contains("text=\"Great !\"", After(output, "show TxtGoodJob"));
		string prefs = After(output, "prefs");
		// Level 1 keeps its 2 stars, level 2 is saved unlocked with none, and llast moves to 2.
		foreach (string line in new[] { "l1 = 0;1;2;False", "l2 = 0;2;0;True", "llast = 2", "BubbleBlastSaved = 2", "EnemiesDied = 2" })
			Assert.Contains(line + "\n", prefs);

		// In the same session, losing all three friends brings the game-over event, jingle and
		// screen.
		output = session.Run("load SceneGameBase\n" + Ready + LoseAll + "show GameOverGameObject\n");
		Assert.Contains("GameOverLevel/0001", output);
		Assert.Contains("[audio] jingleLOSE", output);
		Assert.Contains("GameOverGameObject active=True", output);
	}

	[Fact]
	public void TheResultScreensLeadOnBackOrHome()
	{
		// One session wins level 1 and presses Next. On level 2 it loses and retries, loses and
		// presses Escape, loses and retries, then wins and presses Escape. On level 3 it loses and
		// goes home. Levels 10, 21 and 10 are then won and left by Next, Next and Escape.
		string output = new PlayerSession().Run("load SceneGameBase\n" + Ready + Bubbles(2) + "wait 5\nclick ButtonNext\nshow LabelCurrentLevel\n"
			+ Ready + LoseAll + "click ButtonRetry\nshow LabelCurrentLevel\n" + Ready + LoseAll + "key Escape\n" + Ready + LoseAll + "click ButtonRetry\n"
			+ Ready + Bubbles(3) + "wait 5\n"
			+ "key Escape\nshow LabelCurrentLevel\nclick ButtonSkipIntro\nwait 1\nshow GamePause\n" + LoseAll + "click ButtonHome\nwait 0.1\nscene\n"
			+ Level(10) + "click ButtonSkipIntro\nwait 0.5\n" + Bubbles(3) + "collide CubeBodyIce Sea\nwait 5\nclick ButtonNext\nwait 0.1\nscene\n"
			+ Level(21) + "click ButtonSkipIntro\nwait 0.5\n" + Bubbles(3) + "wait 5\nclick ButtonNext\nwait 0.1\nscene\n"
			+ Level(10) + "click ButtonSkipIntro\nwait 0.5\n" + Bubbles(3) + "collide CubeBodyIce Sea\nwait 5\nkey Escape\nwait 0.1\nscene\n");
		Assert.Contains("text=\"1-2\"", After(output, "show LabelCurrentLevel", 0));
		Assert.Contains("text=\"1-2\"", After(output, "show LabelCurrentLevel", 1));
		// Retries from the game-over screen (its button or Escape) count, and three make an achievement.
		Assert.Contains("retry : 3", output);
		Assert.Contains("[plugin] GameServices.Achievements.unlock ACHIEVEMENT_ID_LevelRetry3", output);
		// Escape on the win screen goes on to the next level, which is not paused.
		Assert.Contains("text=\"1-3\"", After(output, "show LabelCurrentLevel", 2));
		Assert.Contains("no object GamePause", output);
		Assert.Contains("scene MenuScene", After(output, "scene", 0));
		// After the last level of a world, and in the lite edition past level 20: back to the level selector.
		Assert.Contains("scene MenuSceneLevel", After(output, "scene", 1));
		// Level 21 is won with all three friends for 3 stars before the player is sent back.
		Assert.Contains("EndLevel/0021/Stars/3", output);
		Assert.Contains("scene MenuSceneLevel", After(output, "scene", 2));
		// Escape on level 10's win screen goes back to selection as well, like Next.
		Assert.Contains("scene MenuSceneLevel", After(output, "scene", 3));
	}

	[Fact]
	public void TheIntroCanBeSkippedAndTheTutorialStepsThrough()
	{
		string output = new PlayerSession().Run("load SceneGameBase\nclick ButtonSkipIntro\nwait 0.5\nshow ButtonSkipIntro\nshow Camera\nshow Step1\n"
			+ "tap 640 360\nkey Escape\nshow Step1\nshow Step2\nkey Escape\nshow UITuto(Clone)\ntap 640 360\nwait 0.6\ntap 640 360\n");
		Assert.Contains("no object ButtonSkipIntro", output);
		// Skipping puts the camera straight at its play position, z = -40.
		Assert.Contains("pos=(0.0, 0.5, -40.0)", After(output, "show Camera"));
		Assert.Contains("active=True", After(output, "show Step1", 0));
		// While Step1 shows, a tap fires nothing. The first Escape moves on to Step2, and the
		// second closes the tutorial.
		Assert.DoesNotContain("[audio]", After(output, "tap 640 360", 0));
		Assert.Contains("active=False", After(output, "show Step1", 1));
		Assert.Contains("active=True", After(output, "show Step2"));
		Assert.Contains("no object UITuto(Clone)", output);
		// The tap right after the tutorial closes is still ignored. After wait 0.6, the third tap
		// swings.
		Assert.DoesNotContain("[audio]", After(output, "tap 640 360", 1));
		Assert.Contains("[audio] swingSound", After(output, "tap 640 360", 2));
	}


	// The world hands itself to GameManager; its swipe hint shows after the intro of levels 2 and 3 only,
	// goes once the level is lost, and stays hidden in the editor's test play.
	[Fact]
	public void TheSwipeHintShowsOnLevelsTwoAndThreeUntilTheLevelEnds()
	{
		// EditorTests.Saved supplies a saved editor level, so the last part can test-play it from
		// MondeSelection. Server.NoServer is passed after "--api".
		string output = EditorTests.Saved(("Mine", "101", EditorTests.GoodLevel)).Run("load SceneGameBase\n" + Ready + "show Monde001Day/Swipe\n" + Bubbles(2) + "wait 5\nclick ButtonNext\n"
			+ "show Monde001Day/Swipe\nclick ButtonSkipIntro\nwait 0.5\nshow Monde001Day/Swipe\n" + LoseAll + "show Monde001Day/Swipe\n"
			+ "load MondeSelection\nclick BtnPlayMyLevels\nwait 1.2\nclick Item(Clone)\nwait 6\nshow ButtonPause\nshow Monde001Day/Swipe\n", "--api", Server.NoServer);
		// Level 1 has no hint. On level 2 the hint is inactive during the intro and active once it
		// is skipped, and losing removes it.
		Assert.Contains("no object Monde001Day/Swipe", After(output, "show Monde001Day/Swipe", 0));
		Assert.Contains("active=False", After(output, "show Monde001Day/Swipe", 1));
		Assert.Contains("active=True", After(output, "show Monde001Day/Swipe", 2));
		Assert.Contains("no object Monde001Day/Swipe", After(output, "show Monde001Day/Swipe", 3));
		// Six seconds into the editor test play the game is running, yet the hint stays off.
		Assert.Contains("active=True", After(output, "show ButtonPause"));
		Assert.Contains("active=False", After(output, "show Monde001Day/Swipe", 4));
	}
	[Fact]
	public void PauseFreezesTheLevelUntilTheMenuResumesIt()
	{
		string output = new PlayerSession().Run("load SceneGameBase\n" + Ready + "click ButtonPause\nwait 1.5\nshow GamePause\nshow ButtonPause/Play\n"
			+ "show Clouds\nwait 1\nshow Clouds\ncollide BubbleBlastRectangleBtnResume BBBody\nwait 2\nshow ButtonPause/Play\nshow GamePause\n"
			+ "show Clouds\nwait 1\nshow Clouds\nkey Escape\nwait 1.5\ncollide BubbleBlastRectangleBtnMoreGames BBBody\n"
			+ "send GameManager OnApplicationPause False\nwait 1.5\nshow GamePause\ncollide BubbleBlastRectangleBtnMenu BBBody\nwait 0.6\nscene\n"
			+ "load SceneGameBase\n" + Ready + "send GameManager OnApplicationPause False\nwait 1.5\nshow GamePause\n");
		Assert.Contains("GamePause active=True", After(output, "show GamePause", 0));
		Assert.Contains("active=True", After(output, "show ButtonPause/Play", 0));
		// While paused, the clouds are in the same place 1 s apart. After resume they move.
		string clouds = After(output, "show Clouds", 0).Trim();
		Assert.Equal(clouds, After(output, "show Clouds", 1).Trim());
		Assert.Contains("active=False", After(output, "show ButtonPause/Play", 1));
		Assert.Contains("no object GamePause", After(output, "show GamePause", 1));
		Assert.NotEqual(After(output, "show Clouds", 2).Trim(), After(output, "show Clouds", 3).Trim());
		Assert.Contains("[plugin] Zalrivia.showMoreGames", output);
		// Sending OnApplicationPause False makes the game log "need to reload pause" and show the
		// pause menu. That holds after the menu was left open, and also during play in the last
		// run.
		Assert.Contains("need to reload pause", output);
		Assert.Contains("GamePause active=True", After(output, "show GamePause", 2));
		// The menu button in the pause screen leads home.
		Assert.Contains("scene MenuScene", After(output, "scene"));
		Assert.Contains("GamePause active=True", After(output, "show GamePause", 3));
	}

	[Fact]
	public void TheSoundSwitchIsSavedAndComesBackAtTheNextStart()
	{
		var session = new PlayerSession();
		string output = session.Run("load SceneGameBase\n" + Ready + "click ButtonSound\nshow SoundOn\nshow SoundOff\ntap 640 360\nprefs\n");
		Assert.Contains("active=False", After(output, "show SoundOn"));
		Assert.Contains("active=True", After(output, "show SoundOff"));
		// With sound off, a tap plays no sound.
		Assert.DoesNotContain("[audio]", After(output, "tap 640 360"));
		Assert.Contains("soundison = 0", After(output, "prefs"));

		// The next run starts silent from the saved soundison 0. It swings audibly only after the
		// switch is turned back on.
		output = session.Run("load SceneGameBase\n" + Ready + "show SoundOff\ntap 640 360\nclick ButtonSound\nwait 1\ntap 640 360\nprefs\n");
		// Nothing printed before the first tap may be an audio line.
		Assert.DoesNotContain("[audio]", output.Substring(0, output.IndexOf("> tap 640 360", StringComparison.Ordinal)));
		Assert.Contains("active=True", After(output, "show SoundOff"));
		Assert.Contains("[audio] swingSound", After(output, "tap 640 360", 1));
		Assert.Contains("soundison = 1", After(output, "prefs"));
	}

	[Fact]
	public void ThePiecesReactToContactsAsTheirScriptsSay()
	{
		var session = new PlayerSession();
		// A long run through levels 1, 5 and 9 and the cinematic. Each contact is faked with
		// collide, and the optional number sets the speed.
		string output = session.Run("load SceneGameBase\ntags BBEnemyBody\nshow BubbleBlastSquare/CubeBody/Target\nshow Sun\nshow Clouds\nwait 1\nshow Sun\nshow Clouds\n"
			+ Level(5) + "click ButtonSkipIntro\nwait 0.5\nshow Target\n"
			+ "collide CubeBodyIce Island 30\nshow CubeBodyIce\ncollide CubeBodyIce Island 50\nshow CubeBodyIce\nshow IceExplosion(Clone)/CubeBreaked\ntags BBEnemyBody\n"
			+ "wait 3.1\nshow IceExplosion(Clone)/CubeBreaked\n"
			+ "collide BBBodyBomb Island\nshow BBBodyBomb\ncollide BBBodyBomb Rock\nshow BBBodyBomb\nwait 2.1\nshow BubbleBlastBomb\n"
			+ "collide CubeBody BBBody\nshow BubbleBlastSquare/CubeBody/BBEyeLeft/BBSourcil\nwait 3.1\nshow BubbleBlastSquare/CubeBody/BBEyeLeft/BBSourcil\n"
			+ "tap 640 500\ncollide BBBody Palm\ncollide BBBody Rock 5\ncollide BBBody Rock\ncollide BBBody BoxCage\ncollide BBBody GiftBox\n"
			+ "collide BBBody CubeBody\ncollide BBBody Island\ncollide BBBody Sea\n" + Bubbles(2) + "wait 3.5\nshow BoxCage\nwait 1\n"
			+ Level(9) + "click ButtonSkipIntro\nwait 0.5\nshow Cannon\nwait 1\nshow Cannon\ncollide Boat BBBody\n"
			+ "load Cinematic001-01\nsend Cannon SetCanEarBubbleJumpingBoat True\n" + Level(9) + "collide Boat BBBody\n");
		// Target markers on levels 1 and 2 only; the world's sun and clouds turn.
		Assert.Contains("BBEnemyBody: 2", After(output, "tags BBEnemyBody", 0));
		Assert.Contains("CubeBody/Target active=True", output);
		// Level 5 has no target markers.
		Assert.Contains("no object Target", After(output, "show Target"));
		Assert.NotEqual(After(output, "show Sun", 0), After(output, "show Sun", 1));
		Assert.NotEqual(After(output, "show Clouds", 0), After(output, "show Clouds", 1));
		// Glass breaks above 200 (speed times the lighter mass) into ice that goes after 3 s.
		Assert.Contains("CubeBodyIce active=True", After(output, "show CubeBodyIce", 0));
		// At speed 30 against Island the glass stays whole. At 50 it breaks with the bottle-break
		// sound.
		Assert.Contains("[audio] bottlebreakSound", After(output, "collide CubeBodyIce Island 50"));
		Assert.Contains("no object CubeBodyIce", After(output, "show CubeBodyIce", 1));
		Assert.Contains("CubeBreaked active=True", After(output, "show IceExplosion(Clone)/CubeBreaked", 0));
		// The bad-bubble count still reads 2 after the glass breaks.
		Assert.Contains("BBEnemyBody: 2", After(output, "tags BBEnemyBody", 1));
		Assert.Contains("no object", After(output, "show IceExplosion(Clone)/CubeBreaked", 1));
		// The bomb goes off on a listed piece only, and is gone 2 s later.
		Assert.Contains("active=True", After(output, "show BBBodyBomb", 0));
		// Island leaves the bomb in place. Rock sets it off with the cannon sound.
		Assert.Contains("[audio] cannonSound", After(output, "collide BBBodyBomb Rock"));
		Assert.Contains("active=False", After(output, "show BBBodyBomb", 1));
		Assert.Contains("no object BubbleBlastBomb", output);
		// A bubble's hit makes a bad bubble afraid for 3 s.
		Assert.Contains("rot=(0.0, 0.0, 61.0)", After(output, "show BubbleBlastSquare/CubeBody/BBEyeLeft/BBSourcil", 0));
		Assert.DoesNotContain("rot=", After(output, "show BubbleBlastSquare/CubeBody/BBEyeLeft/BBSourcil", 1));
		// A fired bubble's sound follows what it hits, above speed 8; palm, ground and sea hits are counted.
		Assert.Contains("[audio] crateSound", After(output, "collide BBBody Palm"));
		// At speed 5, below 8, the rock hit is silent. The next rock hit, at collide's default
		// speed, plays the stone sound.
		Assert.DoesNotContain("[audio]", After(output, "collide BBBody Rock 5"));
		Assert.Contains("[audio] stoneSound", After(output, "collide BBBody Rock"));
		Assert.Contains("[audio] metalbongSound", After(output, "collide BBBody BoxCage"));
		Assert.Contains("[audio] giftboxSound", After(output, "collide BBBody GiftBox"));
		Assert.Contains("[audio] slapSound", After(output, "collide BBBody CubeBody"));
		// Each of these counters is printed once at 1.
		foreach (string line in new[] { "in water : 1", "on ground : 1", "on tree : 1", "bomb : 1" })
			Assert.Contains(" " + line, output);
		// The opened cages go 3 s after the win.
		Assert.Contains("BoxCage active=False", After(output, "show BoxCage"));
		// The boat world's cannon turns; the boat bounces a bubble once the cinematic allowed it.
		Assert.NotEqual(After(output, "show Cannon", 0), After(output, "show Cannon", 1));
		// The flag set by the cinematic scene still holds when level 9 is loaded again.
		Assert.DoesNotContain("boingSound", After(output, "collide Boat BBBody", 0));
		Assert.Contains("[audio] boingSound", After(output, "collide Boat BBBody", 1));
	}

	// ---- the rules ----

	static UITexture Texture(GameObject parent, string name) { return Host.Child(parent, name).AddComponent<UITexture>(); }

	[Fact]
	public void TheFriendsLeftAreLaidOutByCount()
	{
		Host.Reset();
		// A bare GameManager with a hand-made UIRootGUI, so refreshGUI only touches these textures
		// and figures.
		var game = new GameObject("GameManager").AddComponent<GameManager>();
		GameObject hud = new GameObject("UIRootGUI");
		var gui = game.uiRootGUI = hud.AddComponent<UIRootGUI>();
		UITexture[] alive = { gui.TextureBB1 = Texture(hud, "A1"), gui.TextureBB2 = Texture(hud, "A2"), gui.TextureBB3 = Texture(hud, "A3") };
		UITexture[] dead = { gui.TextureDeadBB1 = Texture(hud, "D1"), gui.TextureDeadBB2 = Texture(hud, "D2"), gui.TextureDeadBB3 = Texture(hud, "D3") };
		GameObject[] good = Enumerable.Range(1, 3).Select(i => new GameObject("BubbleBlastGoodJob" + i)).ToArray();
		GameObject[] lost = Enumerable.Range(1, 3).Select(i => new GameObject("BubbleBlastGoodJobDead" + i)).ToArray();
		// The good-job figures are found by their names BubbleBlastGoodJob1 to 3 and
		// BubbleBlastGoodJobDead1 to 3.
		game.gameFinished = true;
		foreach (var (count, shown) in new[] { (0, 0), (1, 1), (2, 2), (3, 3) })
		{
			// For a count of 2, icons 0 and 1 are alive and icon 2 is dead. Good-job figure i sits
			// at y = 3.115519 while that friend lives and is parked at -1000 otherwise. The dead
			// figures are the other way round.
			game.bubbleBlastLeft = count;
			game.refreshGUI(false);
			for (int i = 0; i < 3; i++)
			{
				Assert.Equal(i < shown, alive[i].gameObject.activeSelf);
				Assert.Equal(i >= shown, dead[i].gameObject.activeSelf);
				Assert.Equal(i < shown ? 3.115519f : -1000f, good[i].transform.localPosition.y, 3);
				Assert.Equal(i >= shown ? 3.115519f : -1000f, lost[i].transform.localPosition.y, 3);
			}
		}
	}

	[Fact]
	public void LevelsAreNumberedWithinTheirWorld()
	{
		Host.Reset();
		var game = new GameObject("GameManager").AddComponent<GameManager>();
		var gui = new GameObject("UIRootGUI").AddComponent<UIRootGUI>();
		gui.LabelCurrentLevel = gui.gameObject.AddComponent<UILabel>();
		// LevelToLoad lives on the shared GlobalVariable instance, so it is put back in finally
		// for later tests.
		int saved = GlobalVariable.Instance.LevelToLoad;
		try
		{
			// The lite edition has 10 levels a world.
			foreach (var (level, label) in new[] { (10, "1-10"), (11, "2-1") })
			{
				// Level 10 is the last of world 1, shown as "1-10". Level 11 starts world 2, shown
				// as "2-1".
				GlobalVariable.Instance.LevelToLoad = level;
				gui.setTxtLevel();
				Assert.Equal(label, gui.LabelCurrentLevel.text);
			}
			// Building mode replaces the level number with BUILD.
			game.isBuildingMode = true;
			gui.setTxtLevel();
			Assert.Equal("BUILD", gui.LabelCurrentLevel.text);
		}
		finally { GlobalVariable.Instance.LevelToLoad = saved; }
	}

	// A scene with what the pieces' reactions call: GameManager with its camera, and AudioScript.
	static GameManager Stage()
	{
		Fresh();
		var game = new GameObject("GameManager").AddComponent<GameManager>();
		game.enabled = false; // no level to start
		// The camera is assigned directly, because nothing here carries the MainCamera tag.
		game.mainCamera = new GameObject("Camera").AddComponent<Camera>();
		GameObject audio = new GameObject("AudioScript");
		audio.AddComponent<AudioSource>();
		audio.AddComponent<AudioScript>();
		return game;
	}

	/// <summary>
	/// A collider and a rigidbody with the given mass, which Host.Collide needs to report a contact
	/// between two bodies.
	/// </summary>
	static GameObject Body(string name, string tag = "Untagged", float mass = 1f, GameObject parent = null)
	{
		GameObject go = parent == null ? new GameObject(name) : Host.Child(parent, name);
		go.tag = tag;
		go.AddComponent<BoxCollider>();
		go.AddComponent<Rigidbody>().mass = mass;
		return go;
	}

	static GameObject Bomb()
	{
		// The bomb is nested under BubbleBlastBomb with eye children, as in a level. The frame
		// lets BBBomb start before any contact.
		GameObject bomb = Body("BBBodyBomb", parent: new GameObject("BubbleBlastBomb"));
		bomb.AddComponent<BBBomb>();
		Host.Child(bomb, "BBEyeLeft");
		Host.Child(bomb, "BBEyeRight");
		Host.Frame();
		return bomb;
	}

	[Fact]
	public void TheBombGoesOffOnListedPiecesAndOnASuddenStop()
	{
		GameManager game = Stage();
		// Six of the eight pieces set it off: CubeBody and BBBodyInCage by name, the others by
		// tag. Island and Palm do not.
		foreach (var (name, tag, explodes) in new[] { ("Island", "Untagged", false), ("Palm", "Untagged", false), ("CubeBody", "Untagged", true),
			("BBBodyInCage", "Untagged", true), ("Stone", "Rock", true), ("Box", "Crate", true), ("Wood", "Plank", true), ("Present", "Gift", true) })
		{
			GameObject bomb = Bomb();
			Host.Collide(bomb, Body(name, tag), 10f);
			Assert.Equal(!explodes, bomb.activeSelf);
		}
		// Each explosion adds one to the manager's counter, 6 in all.
		Assert.Equal(6, game.ExplodedBombCounter);

		// In one frame the squared speed must drop by more than 100 while staying above 10.
		foreach (var (from, to, explodes) in new[] { (12f, 4f, true), (12f, 3f, false), (12f, 10f, false) })
		{
			GameObject bomb = Bomb();
			Rigidbody body = bomb.GetComponent<Rigidbody>();
			body.velocity = new Vector3(0f, 0f, from);
			Host.Frame();
			body.velocity = new Vector3(0f, 0f, to);
			Host.Frame();
			Assert.Equal(!explodes, bomb.activeSelf);
		}
	}

	[Fact]
	public void GlassBreaksAbove200WithTheLighterMass()
	{
		Stage();
		GameObject shards = Host.Prefab("IceExplosion");
		// Speed times the lighter mass of the two (the glass's own against a static piece).
		foreach (var (speed, mass, breaks) in new[] { (150f, 1f, false), (250f, 1f, true), (30f, 10f, false), (50f, 10f, true), (50f, 0f, true), (30f, 0f, false) })
		{
			GameObject glass = Body("CubeBodyIce", "BBEnemyBody", 5f, new GameObject("BubbleBlastSquareIceCube"));
			// The shards prefab is what the break instantiates.
			glass.AddComponent<FractureNix>().instantiateOnBreak = shards;
			GameObject other = mass > 0 ? Body("BBBody", mass: mass) : new GameObject("Island");
			Host.Collide(glass, other, speed);
			Assert.Equal(!breaks, glass.activeSelf);
		}
	}

	[Fact]
	public void StarsAreKeptOnlyWhenBetterAndTheLastLevelOnlyRises()
	{
		var session = new PlayerSession();
		// Level 2 is won with all three friends, then won again with one lost, then level 1 is won
		// with one lost.
		string output = session.Run(Level(2) + Ready + Bubbles(3) + "wait 5\nprefs\n"
			+ Level(2) + Ready + "collide BoxCage Sea\n" + Bubbles(3) + "wait 5\n"
			+ Level(1) + Ready + "collide BoxCage Sea\n" + Bubbles(2) + "wait 5\nprefs\n");
		Assert.Contains("l2 = 0;2;3;", After(output, "prefs", 0));
		// Winning level 2 unlocks level 3 and moves llast to 3.
		Assert.Contains("llast = 3\n", After(output, "prefs", 0));
		string prefs = After(output, "prefs", 1);
		Assert.Contains("EndLevel/0002/Stars/2", output);
		// The 2-star second win is logged, but the saved 3 stars stay.
		Assert.Contains("l2 = 0;2;3;True\n", prefs);
		Assert.Contains("l1 = 0;1;2;", prefs);
		// Winning the lower level 1 leaves llast at 3.
		Assert.Contains("llast = 3\n", prefs);
	}

	[Fact]
	public void ProgressFromTheCloudIsTakenOnlyWhereBetter()
	{
		// Cloud values arrive as key/value: llast 7 then llast 3, then a level entry for level 2.
		string prefs = After(new PlayerSession().Run("send Plugin changeCloudValue llast/7\nsend Plugin changeCloudValue llast/3\n"
			+ "send Plugin changeCloudValue LevelProgression/0;2;3;True\nprefs\n"), "prefs");
		// The higher llast, 7, stays. The 3-star level 2 entry is taken, and level 3 is saved
		// unlocked with 0 stars.
		Assert.Contains("llast = 7\n", prefs);
		Assert.Contains("l2 = 0;2;3;", prefs);
		Assert.Contains("l3 = 0;3;0;True\n", prefs);
	}
}
