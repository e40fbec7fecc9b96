using UnityEngine;
using GlobalEnums;

/// <summary>
/// On the tutorial prefab that GameManager.displayTuto instantiates. Each step shows the child
/// named after it (Step1, Step2...) and hides the others; after the last step the tutorial is
/// destroyed and GameManager is told it ended.
/// </summary>
public class TutorialManager : MonoBehaviour {

	public static TutorialManager Instance;

	private enumTutoStep step = enumTutoStep.None;

	void Awake() {
		Instance = this;
		nextTuto();
	}

	public void nextTuto() {
		// Once ended, Escape can still come in the half second before GameManager leaves the
		// tutorial mode.
		if(!System.Enum.IsDefined(typeof(enumTutoStep), step)) {
			return;
		}
		step++;
		if(!System.Enum.IsDefined(typeof(enumTutoStep), step)) {
			Destroy(gameObject);
			GameManager.Instance.TutorialEnded();
			return;
		}
		foreach(Transform child in transform) {
			child.gameObject.SetActive(child.name == step.ToString());
		}
	}
}
