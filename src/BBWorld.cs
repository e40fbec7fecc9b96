using UnityEngine;

/// <summary>
/// The level's world. Its child "Swipe" is the swipe hint: shown when the intro ends, kept only
/// on levels 2 and 3, hidden in the editor's test, destroyed once the level is won or lost.
/// </summary>
public class BBWorld : MonoBehaviour {

	// The world is made after GameManager.StartGame clears the field: hand this one to it.
	void Start() {
		GameManager.Instance.bbWorldScene = this;
	}

	public void showSwipe() {
		setSwipe(true);
	}

	public void hideSwipe() {
		setSwipe(false);
	}

	public void killSwipe() {
		Transform swipe = transform.Find("Swipe");
		if(swipe != null) {
			Destroy(swipe.gameObject);
		}
	}

	void setSwipe(bool show) {
		Transform swipe = transform.Find("Swipe");
		if(swipe != null) {
			swipe.gameObject.SetActive(show);
		}
	}
}
