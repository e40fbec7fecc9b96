using UnityEngine;

/// <summary>
/// Arrow that moves the camera one island left or right in the island selector.
/// </summary>
public class SelectionButton : MonoBehaviour {

	panelSelection parent;

	public GlobalEnums.enumButtonDirection button;

  
	void Awake(){


		parent =transform.parent.parent.GetComponent<panelSelection>();  

	}
	// Use this for initialization
	void Start () {

		parent.Refresh();

	}
	
	// Update is called once per frame
	void Update () {
	
	 
	}


	void OnClick(){

		 // Clicks during a camera move are ignored so indexWorld stays in step with the camera.
		 if(Camera.main.GetComponent<CameraSelection>().moving == true)
					return;

		switch(button){ 
			case GlobalEnums.enumButtonDirection.droite:
				// Stops at the last island, which sits at separate*(nbIsland-1) on x, or beyond it.
				if(Camera.main.transform.position.x >=parent.separate*(parent.nbIsland-1))
					return;
				Camera.main.GetComponent<CameraSelection>().goToRight();
				parent.indexWorld++ ;

				break;
			case GlobalEnums.enumButtonDirection.gauche:
				// The 100-unit margin keeps the camera from moving left of the first island.
				if(Camera.main.transform.position.x < parent.separate-100)
					return;
				Camera.main.GetComponent<CameraSelection>().goToLeft();
				parent.indexWorld --;
				break;
		}
	}

}
