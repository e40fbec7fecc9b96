/*
 * Result star that spins continually and starts almost invisibly small. GrowNow, sent by GoodJobBB
 * after its character shrinks away, plays the grow animation and the sound for starNumber.
 */
using UnityEngine;

public class GoodJobStar : MonoBehaviour {

	public int starNumber;
	bool GrowStar = false;

	bool soundPlayed = false;

	// Use this for initialization
	void Start () {

		transform.localScale = new Vector3(0.01f,0.01f,0.01f);

	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(Vector3.up, -45 * Time.deltaTime);

		if (GrowStar &&  !GetComponent<Animation>().isPlaying && !soundPlayed)
		{
			soundPlayed = true;
		}
	
	}

	public void GrowNow()
	{
		// Any later GrowNow call is ignored, so the animation and sound play only once.
		if (!GrowStar)
		{
			GrowStar = true;
			GetComponent<Animation>().Play();

			switch (starNumber)
			{
			case 1:GlobalVariable.playSound(GlobalVariable.enumSounds.star1Sound);break;
			case 2:GlobalVariable.playSound(GlobalVariable.enumSounds.star2Sound);break;
			case 3:GlobalVariable.playSound(GlobalVariable.enumSounds.star3Sound);break;
			}


		}
	}
}
