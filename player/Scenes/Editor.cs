using UnityEngine;

// The level editor's scenes (to be filled by the editor issue).
public static partial class Scenes
{
	static void MondeSelection() { }
	static void Editeur() { }
	static void SceneTestEditor() { }
}
