using UnityEngine;

public class BBInBoat : MonoBehaviour {

	public AudioClip soundBoing;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnCollisionEnter(Collision collision) {
		// The boing plays only while CannonExplosion's static flag is true.
		if (CannonExplosion.CanEarBubbleJumpingBoat)
		{
			GlobalVariable.playSound(GlobalVariable.enumSounds.boingSound);
		}
	}

	
}
