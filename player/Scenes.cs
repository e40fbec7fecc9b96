// The scenes the game loads: one builder each, creating what the scene's scripts look up.
using UnityEngine;

public static partial class Scenes
{
	public static void RegisterAll()
	{
		Host.RegisterScene("MenuScene", MenuScene);
		Host.RegisterScene("MenuSceneLevel", MenuSceneLevel);
		Host.RegisterScene("SceneLoading", SceneLoading);
		Host.RegisterScene("SceneGameBase", SceneGameBase);
		Host.RegisterScene("Cinematic001-01", Cinematic);
		Host.RegisterScene("editeur", Editeur);
		Host.RegisterScene("MondeSelection", MondeSelection);
		Host.RegisterScene("SceneTestEditor", SceneTestEditor);
	}
}
