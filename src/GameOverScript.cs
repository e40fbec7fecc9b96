/*
 * Once the game is finished, raises this object at 15 units per second up to y 3.347814, clamps
 * any overshoot to that height, and asks the plugin to show an ad once.
 */
using UnityEngine;

public class GameOverScript : MonoBehaviour {
	
	public bool displayAds;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (GameManager.Instance.gameFinished)
		{

			if (this.transform.position.y < 3.347814f)
			{
				transform.Translate(Vector3.up * 15 * Time.deltaTime);

				if (!displayAds)
				{
					if (PluginScript.Instance != null)
					{
						PluginScript.Instance.showPub(0);
					}

					displayAds = true;
				}
			}
			else if (this.transform.position.y > 3.347814f)
			{
				transform.position = new Vector3(transform.position.x,3.347814f,transform.position.z);
			}
		}

	}
	
}
