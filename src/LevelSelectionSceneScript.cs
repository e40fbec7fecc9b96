using UnityEngine;

/// <summary>
/// The level-selection scene's camera script. Shows one world panel at a time: each panel gets its
/// world through setWorldNumber, and the world arrows send WorldNext or WorldPrevious to the camera.
/// </summary>
public class LevelSelectionSceneScript : MonoBehaviour {

	/// <summary>
	/// Set by the first level button hit, so later hits start nothing.
	/// </summary>
	public static bool levelSelected;

	public LevelSelectionScript worldPanelPrefab;

	private int currentWorld;

	void Start() {
		levelSelected = false;
		showWorld(PrefsManager.Instance.getLastUnlockedWorld(true));
	}

	// The arrow that sent this lets the old panel fall and destroys it itself.
	void WorldNext() {
		showWorld(currentWorld + 1);
	}

	void WorldPrevious() {
		showWorld(currentWorld - 1);
	}

	private void showWorld(int world) {
		currentWorld = world;
		LevelSelectionScript panel = Instantiate(worldPanelPrefab);
		panel.SendMessage("setWorldNumber", world);
	}
}
