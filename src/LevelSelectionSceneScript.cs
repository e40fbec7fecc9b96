using UnityEngine;

/// <summary>
/// The level-selection scene's camera script.
/// </summary>
public class LevelSelectionSceneScript : MonoBehaviour {

	/// <summary>
	/// Set by the first level button hit, so later hits start nothing.
	/// </summary>
	public static bool levelSelected;
}
