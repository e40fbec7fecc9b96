using UnityEngine;

// Home, loading screen, intro cinematic and level selection (to be filled by the home issue).
public static partial class Scenes
{
	static void MenuScene()
	{
		Managers();
	}

	static void SceneLoading() { }
	static void Cinematic() { }
	static void MenuSceneLevel() { }
}
