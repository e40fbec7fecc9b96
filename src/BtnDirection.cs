/*
 * OnClick turns the MainGameCamera on Camera.allCameras[0] through RotateTo, with a bool and an
 * angle of 90 or -90 chosen by btn, then passes btn to alphaBtn on the PanelDirectionalTouch of
 * the grandparent transform.
 */
using UnityEngine;

public class BtnDirection : MonoBehaviour {
    public GlobalEnums.enumButtonDirection btn;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        // haut and bas pass true, droite and gauche pass false, each pair with opposite signs; a
        // value with no case rotates nothing but still reaches alphaBtn.
        switch (btn)
        {
            case GlobalEnums.enumButtonDirection.haut:
                Camera.allCameras[0].GetComponent<MainGameCamera>().RotateTo(true,  90);
                break;
            case GlobalEnums.enumButtonDirection.droite:
                Camera.allCameras[0].GetComponent<MainGameCamera>().RotateTo(false, -90);
                break;
            case GlobalEnums.enumButtonDirection.bas:
                Camera.allCameras[0].GetComponent<MainGameCamera>().RotateTo(true,  -90);
                break;
            case GlobalEnums.enumButtonDirection.gauche:
                Camera.allCameras[0].GetComponent<MainGameCamera>().RotateTo(false,  90);
                break;
        }
        transform.parent.parent.GetComponent<PanelDirectionalTouch>().alphaBtn(btn);
    }

}
