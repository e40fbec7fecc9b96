/*
 * Tool drawer that slides between the origin and 100 units down with a TweenPosition, turning its
 * arrow to match. On start it fills its grid with one case per movable object from SaveManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class toolsScript : MonoBehaviour {

	TweenPosition tp;
	public bool isShow;

	bool isMoving;

	GameObject grid;
	public GameObject casePrefab;

	public UITexture arrow;

	void Awake(){

		grid = transform.GetComponentInChildren<UIGrid>().gameObject;

	}

	// Use this for initialization
	void Start () {
	
		generate();

	}
	
	// Update is called once per frame
	void Update () {


	 
	}


	public void show(){

		// isMoving blocks clicks until the tween calls afterShow or afterDisplay.
		if(isMoving == true){
				return;
		}

		isMoving = true;


		tp = GetComponent<TweenPosition>();

		if(isShow == false){

			tp.from = transform.localPosition;
			tp.to = Vector3.zero;
			tp.eventReceiver = gameObject;
			tp.callWhenFinished =  "afterShow";
			tp.Reset();
 			tp.enabled = true;
 
			// isShow turns true as soon as opening starts, but false only when closing finishes in
			// afterDisplay.
			isShow = true;

			arrow.transform.localRotation = Quaternion.Euler(new Vector3(0,0,270));

 
		}else if(isShow == true){
			tp.from = transform.localPosition;
			tp.to = new Vector3(0,-100,0);
			tp.eventReceiver = gameObject;
			tp.callWhenFinished =  "afterDisplay";
			tp.Reset();
 			tp.enabled = true;

			arrow.transform.localRotation = Quaternion.Euler(new Vector3(0,0,90));
 
		}

	}

	void afterShow(){
		isMoving = false;
	}

	void afterDisplay(){
		isMoving = false;
		isShow = false;
	}


	public void generate(){

		List<GameObject> prefabs = SaveManager.Instance.objectAbleToMove.prefab;
		List<string> names = SaveManager.Instance.objectAbleToMove.name;

		// names and prefabs are parallel lists, so index i must match in both.
		for(int i=0; i<names.Count; i++){

			// CageWithBB is skipped, so it gets no case in the drawer.
			if(names[i] == "CageWithBB"){ continue; }

			GameObject pb = Instantiate(casePrefab);
			pb.GetComponent<caseBuild>().prefab = prefabs[i];
			GameObject go = Instantiate(prefabs[i]);
			go.transform.parent = pb.transform;

			pb.transform.parent = grid.transform;
			pb.transform.localPosition = Vector3.zero;
			pb.transform.localScale = Vector3.one;

			go.transform.localPosition = Vector3.zero;
			// The preview is scaled up ten times and moved 1 unit towards the camera on z so it
			// shows in front of its case.
			go.transform.localScale = prefabs[i].transform.localScale * 10f; 
			go.transform.localPosition += new Vector3(0,0,-1); 

		}

	}

	
}
