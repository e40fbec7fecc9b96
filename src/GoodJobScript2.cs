/*
 * Drives the end-of-level result panel: starCount chooses the title text and which good or bad
 * character objects remain, then the good characters animate one after another half a second
 * apart. BBFinishedAnim starts the star sounds only once. Like GameOverScript, the panel slides up
 * to a fixed height after the game ends and shows an ad the first time it moves.
 */
using UnityEngine;
using System.Collections;

public class GoodJobScript2 : MonoBehaviour {

	public int starCount = 1;
	public bool displayAds;

	public GameObject bb1Good;
	public GameObject bb2Good;
	public GameObject bb3Good;
	public GameObject bb1Bad;
	public GameObject bb2Bad;
	public GameObject bb3Bad;

	public GameObject star1;
	public GameObject star2;
	public GameObject star3;

	public UILabel txtGoodJob;

	bool StarAnimLanched = false;

	// Use this for initialization
	void Start () {

		// A count outside 1 to 3 leaves the label text as set in the scene.
		switch(starCount)
		{
		case 1: txtGoodJob.text = "Good !";break;
		case 2: txtGoodJob.text = "Great !";break;
		case 3: txtGoodJob.text = "Awesome !";break;
		}

		// On prepare la liste des etoiles prises
		StarAnimLanched = false;


		// For count n the first n slots keep their Good object and the rest keep their Bad one;
		// for example, 2 destroys bb1Bad, bb2Bad and bb3Good. Other values destroy nothing.
		switch(starCount)
		{
		case 1:
			Destroy (bb1Bad);
			Destroy (bb2Good);
			Destroy (bb3Good);
			break;
		case 2:
			Destroy (bb1Bad);
			Destroy (bb2Bad);
			Destroy (bb3Good);
			break;
		case 3:
			Destroy (bb1Bad);
			Destroy (bb2Bad);
			Destroy (bb3Bad);
			break;
		default:
			break;
		}





		// playBBAnims only messages the Good objects that the switch above kept.
		StartCoroutine(playBBAnims(starCount));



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


	public void BBFinishedAnim()
	{

		// Once the stars have started, further calls do nothing.
		if (!StarAnimLanched)
		{
			StarAnimLanched = true;

			StartCoroutine(playStars(starCount));
		}

	}

	IEnumerator playStars(int cnt)
	{
		if (cnt > 0)
		{
			GlobalVariable.playSound(GlobalVariable.enumSounds.star1Sound);	

			yield return new WaitForSeconds(0.5f);

			if (cnt > 1)
			{
				GlobalVariable.playSound(GlobalVariable.enumSounds.star2Sound);	

				yield return new WaitForSeconds(0.5f);

				if (cnt > 2)
				{
					GlobalVariable.playSound(GlobalVariable.enumSounds.star3Sound);	

					// Yielding 0 only waits one frame; no pause follows the last sound.
					yield return 0;
				}
			}
		}
	}

	IEnumerator playBBAnims(int cnt)
	{
		if (cnt > 0)
		{
			bb1Good.SendMessage("playAnim",SendMessageOptions.DontRequireReceiver);

			yield return new WaitForSeconds(0.5f);
			
			if (cnt > 1)
			{
				bb2Good.SendMessage("playAnim",SendMessageOptions.DontRequireReceiver);
				
				yield return new WaitForSeconds(0.5f);
				
				if (cnt > 2)
				{
					bb3Good.SendMessage("playAnim",SendMessageOptions.DontRequireReceiver);
					
					yield return 0;
				}
			}
		}
	}
}
