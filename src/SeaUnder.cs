using UnityEngine;

public class SeaUnder : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Whatever part touches this object, its topmost parent is removed from the save list and
    /// destroyed.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        GameObject go = other.gameObject;        
        while (go.transform.parent)
            go = go.transform.parent.gameObject;
        SaveManager.Instance.rootObjects.Remove(go);
        Destroy(go);
    }
}
