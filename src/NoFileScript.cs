/*
 * Shows a TweenScale message that hides itself two seconds later.
 */
using UnityEngine;
using System.Collections;

public class NoFileScript : MonoBehaviour {

	TweenScale ts;
	bool isShow;
	bool isShowing;

	// Use this for initialization
	void Start () {
	
	}

	void Awake(){


		ts = GetComponent<TweenScale>();
	}

	// Update is called once per frame
	void Update () {
	
	}


	public void show(bool active){

		// isShowing blocks calls while a tween is running. A request for the state already shown
		// is also ignored.
		if(isShowing == true)
			return;

		if(isShow == active)
			return;



		isShowing = true;


		// The object must be active for the tween to play, including when hiding.
		gameObject.SetActive(true);

		if(isShow == false && active == true){
			ts.Toggle();
		}
		else if(isShow == true && active == false){

			 ts.Toggle();
		}

	}

	/// <summary>
	/// Flips the shown state when a tween ends. After hiding it deactivates the object, and after
	/// showing it schedules the automatic hide.
	/// </summary>
	void afterTween(){
		isShow = !isShow;
		isShowing = false;
		if(isShow == false){
			gameObject.SetActive(false);
		}else{
			StartCoroutine(disappearAuto());
		}
	}

	IEnumerator disappearAuto(){
	
		yield return new WaitForSeconds(2f);

		show(false);
	}
}
