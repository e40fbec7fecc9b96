using UnityEngine;

// The level scene (to be filled by the level issue); SceneTestEditor is the same scene with GameManager.testEditor on.
public static partial class Scenes
{
	static void SceneGameBase() { }
}
