using UnityEngine;

/// <summary>
/// On the camera of the home scenes. A notice registers its UIRoot as UIRootQuit while it is
/// open; Escape (the Android back button) closes it.
/// </summary>
public class HomeCameraScript : MonoBehaviour {

	public static HomeCameraScript Instance;

	public UIRoot UIRootQuit;

	void Awake() {
		Instance = this;
	}

	void Update() {
		if(UIRootQuit != null && Input.GetKeyDown(KeyCode.Escape)) {
			Destroy(UIRootQuit.gameObject);
		}
	}
}
