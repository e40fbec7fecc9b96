/*
 * Fills a UIGrid with one item per saved level file, giving each item its level data and name
 * label, then asks the grid to lay them out again. repositionMe runs a delayed relayout after an
 * item is deleted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GenerateItem : MonoBehaviour {

	public GameObject Item;

	// Use this for initialization
	void Start () {
	
		generate();

	}
	
	// Update is called once per frame
	void Update () {
	
	
	}

	void generate(){

		var files = PrefManager.Instance.getFiles();

		// With no saved files the grid is left empty and no relayout is requested.
		if(files == null){ return; }
		for(int i =0;  i < files.Count; i++){
			GameObject go = Instantiate(Item);
			go.transform.parent = transform;  
			go.transform.localPosition = new Vector3(0,0,-5);
			go.transform.localScale = Vector3.one;

			go.GetComponent<ItemScript>().label1.text = files[i].levelName;
			go.GetComponent<ItemScript>().lvl = files[i];

			// With the clone's own UIPanel removed, its widgets are drawn by a panel higher in the
			// hierarchy.
			Destroy(go.GetComponent<UIPanel>());
		}

		GetComponent<UIGrid>().repositionNow = true;

	}

	public void repositionMe(){

		StartCoroutine(repositionGrid());

	}
  
	IEnumerator repositionGrid(){
	
		// Destroy takes effect at the end of the frame, so the wait lets an item deleted in the
		// same frame leave the grid before the relayout.
		yield return new WaitForSeconds(0.1f);
		GetComponent<UIGrid>().repositionNow = true;
	}



	
}
