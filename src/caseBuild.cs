/*
 * Turns a click on a build slot into a pending placement. Any earlier pending object is destroyed
 * first. The slot's prefab is then instantiated as a preview under the first child of
 * PanelItemSelected and sized by its tag. The preview and its prefab are stored on EditorManager
 * before the tools panel and the cross are shown.
 */
using UnityEngine;

public class caseBuild : MonoBehaviour {
    public GameObject prefab;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        if (EditorManager.Instance.objectToAdd != null)
        {
            Destroy(EditorManager.Instance.objectToAdd);
            EditorManager.Instance.objectToAdd = null;
        }

        GameObject tmp = Instantiate(prefab);
        tmp.transform.parent = EditorManager.Instance.PanelItemSelected.transform.GetChild(0);
        // Instantiate appends "(Clone)", which is seven characters, so "Crate003-1x1(Clone)"
        // becomes "Crate003-1x1", the name checked just below.
        tmp.name = tmp.name.Remove(tmp.name.Length - 7);
        if (tmp.tag == "Gift")
        {
            tmp.transform.localScale = new Vector3(2, 2, 2);
            tmp.transform.localPosition = new Vector3(0, -40, 0);
        }
        else if (tmp.tag == "Crate")
        {
            tmp.transform.localPosition = new Vector3(0, -10, 0);
            if (tmp.name == "Crate003-1x1")
            {
                tmp.transform.localScale = new Vector3(15, 15, 15);
            }
            else
            {
                tmp.transform.localScale = new Vector3(60, 60, 60);
            }  
        }
        else if (tmp.tag == "Barrel")
        {
            tmp.transform.localScale = new Vector3(15, 15, 15);
            tmp.transform.localPosition = new Vector3(0, -40, 0);
        }
        else if (tmp.tag == "Plank")
        {
            tmp.transform.localScale = new Vector3(20, 20, 20);
            tmp.transform.localPosition = Vector3.zero;
        }
        else
        {
            tmp.transform.localScale = new Vector3(30, 30, 30);
            tmp.transform.localPosition = Vector3.zero;
        }
        EditorManager.Instance.objectToAdd = tmp;
        EditorManager.Instance.objectToAddPrefab = prefab;
        // This goes two parents up, so the slot must sit two levels below the object that holds
        // toolsScript.
        transform.parent.parent.GetComponent<toolsScript>().show();
        EditorManager.Instance.PanelItemSelected.GetComponent<PanelItemSelected>().showCross(true);
    }
}
