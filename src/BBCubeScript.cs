/*
 * Cube that tilts its two eyebrow children for three seconds and then tilts them back, after a hit
 * from BBBody or a ray-cast call. It tells its registered BBBadGUI when it is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BBCubeScript : MonoBehaviour {

    private bool affraid;
    public GlobalEnums.enumBBBadType bbBadType;

    private BBBadGUI hadBBBad;
    private int bbBadID = -1;

	// Use this for initialization
	void Start () 
    {
        affraid = false;
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnCollisionEnter (Collision collision)
    {
		if (collision.transform.name == "BBBody" && transform.name != "CubeBodyIce")
		{
			// While the tilt is already showing, new triggers are ignored, so the coroutines
			// cannot overlap.
			if(affraid)
				return;
			
            StartCoroutine(switchSourcilNow());
        }
    }
	
	
	/// <summary>
	/// Switches the sourcil from ray cast.
	/// </summary>
	public void switchSourcilFromRayCast(){
		if(affraid)
				return;
			
        StartCoroutine(switchSourcilNow());
	}
	
    /// <summary>
    /// The first call rotates the left eyebrow by +61 and the right by -61, which sets affraid.
    /// After 3 s the second call rotates them by the opposite amounts, restoring the pose.
    /// </summary>
    IEnumerator switchSourcilNow()
    {
        switchSourcil();
        yield return new WaitForSeconds(3.0f);
        switchSourcil();
    }

    public void switchSourcil()
    {
		// A cube without BBEyeLeft returns before affraid flips, so it never counts as afraid.
		if(transform.FindChild("BBEyeLeft") == null){
			return;
		}
		
        if(!affraid){
			Transform sourcil = transform.FindChild("BBEyeLeft").FindChild("BBSourcil");
            sourcil.Rotate(new Vector3(0, 0, 1), 61);

            sourcil = transform.FindChild("BBEyeRight").FindChild("BBSourcil");
            sourcil.Rotate(new Vector3(0, 0, 1), -61);
		}
        else{
			Transform sourcil = transform.FindChild("BBEyeLeft").FindChild("BBSourcil");
            sourcil.Rotate(new Vector3(0, 0, 1), -61);

            sourcil = transform.FindChild("BBEyeRight").FindChild("BBSourcil");
            sourcil.Rotate(new Vector3(0, 0, 1), 61);
        }
        affraid = !affraid;
    }

    public void setBBBadID(int num, BBBadGUI badGUI)
    {
        bbBadID = num;
        hadBBBad = badGUI;
    }

    // Call when destroyed.
    void OnDestroy()
    {
        // The GUI is told only if setBBBadID gave a non-negative id and a GUI.
        if(bbBadID > -1 && hadBBBad != null)
        {
            hadBBBad.deadMe();
        }
    }
}
