/*
 * Turns a horizontal swipe into a change of world. The pointer positions at press and release are
 * compared, and a release that moved more than 50 pixels, mostly sideways, moves the camera
 * through CameraSelection and changes indexWorld by one. The camera's x position marks the ends:
 * below separate−100 is the first island, and at or above (nbIsland−1)*separate is the last.
 * Refresh dims the arrow pointing past either end.
 */
using UnityEngine;

public class panelSelection : MonoBehaviour 
{
	public UITexture droite; 
	public UITexture gauche; 
	
	[HideInInspector]
	public int indexWorld;
	
	Vector3 vIn;
	Vector3 vOut;
	
	public int separate;
	public int nbIsland;
	
	//----------------
	//	Initialisation
	//----------------
	 
	void Start () 
	{
		Refresh();		
	}
	
	void Update () 
	{	
		if(Input.GetButtonDown("Fire1"))
		{
			vIn = Input.mousePosition;
		}
		if(Input.GetButtonUp("Fire1"))
		{
			vOut = Input.mousePosition;
			
			Vector3 dif = vOut-vIn;
			
			// A release at the press position is a tap, not a swipe.
			if(vOut == vIn)
				return;
			
			if(Mathf.Abs(dif.x )> Mathf.Abs(dif.y))
			{
				// For example a move of (80, 20) is a drag to the right: it calls goToLeft and
				// lowers indexWorld, unless the camera is already at the first island.
				if(dif.x >50)			
				{
					//drag to right
					if(Camera.main.transform.position.x < separate-100)
					{
						return;
					}
					Camera.main.GetComponent<CameraSelection>().goToLeft();
					indexWorld--;
				}
				else if(dif.x <-50)	
				{
					//drag to left
					if(Camera.main.transform.position.x >= (nbIsland-1) * separate)
					{
						return;
					}
					Camera.main.GetComponent<CameraSelection>().goToRight();
					indexWorld++;
				}
			}
		}	
	}
	
	public void Refresh()
	{
		if(Camera.main.transform.position.x < separate-100)
		{
			droite.color = new Color(1,1,1,1f);
			gauche.color = new Color(1,1,1,0.5f);
		}
		else if(Camera.main.transform.position.x >= (nbIsland-1) * separate)
		{	
			gauche.color = new Color(1,1,1,1f);
			droite.color = new Color(1,1,1,0.5f);
		}		
		else 
		{
			gauche.color = new Color(1,1,1,1);
			droite.color = new Color(1,1,1,1f);
		}
	}
}
