// The scenes the game loads: one builder each, creating what the scene's scripts look up.
using UnityEngine;

public static partial class Scenes
{
	public static void RegisterAll()
	{
		Host.RegisterScene("MenuScene", () => { });
		Host.RegisterScene("MenuSceneLevel", () => { });
		Host.RegisterScene("SceneLoading", () => { });
		Host.RegisterScene("SceneGameBase", () => { });
		Host.RegisterScene("Cinematic001-01", () => { });
		Host.RegisterScene("editeur", () => { });
		Host.RegisterScene("MondeSelection", () => { });
		Host.RegisterScene("SceneTestEditor", () => { });
	}
}
