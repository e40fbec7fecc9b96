/*
 * Subclass of PauseController whose Reset method does nothing.
 */
using UnityEngine;
using WelnoVan;

public class PauseControlerNix : PauseController {

	void Reset () {
	
	}

}
