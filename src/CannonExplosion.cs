/*
 * Public methods that drive cinematic effects: spawning the explosion prefab, turning the hidden
 * bodies inside the named cannon objects into visible physics objects, making a character react,
 * playing sounds through GlobalVariable, and loading the first level. A static flag read by
 * BBInBoat decides whether boat collisions play the boing sound. Every target is looked up by
 * scene name through GameObject.Find and FindChild, so these names must match the scene.
 */
using UnityEngine;
using System.Collections;

public class CannonExplosion : MonoBehaviour {

	public Transform explosion;

	/// <summary>
	/// Static, so one value is shared by all instances and by BBInBoat and survives scene loads
	/// until SetCanEarBubbleJumpingBoat changes it.
	/// </summary>
	public static bool CanEarBubbleJumpingBoat = false;
	
	// Use this for initialization
	void Start () {

		// Mute state is read only at Start; later changes to SoundIsOn do not reach this
		// AudioSource.
		if (GlobalVariable.Instance.SoundIsOn)
		{
			GetComponent<AudioSource>().mute = false;
		}
		else
		{
			GetComponent<AudioSource>().mute = true;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ExploseNow()
	{
		Instantiate(explosion,transform.position,transform.rotation);
		// Each line repeats the lookup; if BubbleBlastInBoatCannon or its BBBody child is missing,
		// the chained call throws.
		GameObject.Find("BubbleBlastInBoatCannon").transform.FindChild("BBBody").gameObject.AddComponent<Rigidbody>();
		GameObject.Find("BubbleBlastInBoatCannon").transform.FindChild("BBBody").gameObject.AddComponent<SphereCollider>();
		GameObject.Find("BubbleBlastInBoatCannon").transform.FindChild("BBBody").gameObject.GetComponent<Rigidbody>().mass = 1000;
		GameObject.Find("BubbleBlastInBoatCannon").transform.FindChild("BBBody").gameObject.GetComponent<Rigidbody>().useGravity = false;
		
		GameObject.Find("BubbleBlastInBoatCannon").transform.FindChild("BBBody").gameObject.GetComponent<Renderer>().enabled = true;
		GameObject.Find("BubbleBlastInBoatCannon").transform.FindChild("BBBody").transform.FindChild("BBEye1").gameObject.GetComponent<Renderer>().enabled = true;		
		GameObject.Find("BubbleBlastInBoatCannon").transform.FindChild("BBBody").transform.FindChild("BBEye2").gameObject.GetComponent<Renderer>().enabled = true;

		GlobalVariable.playSound(GlobalVariable.enumSounds.cannonSound);
		
		// Only this method schedules the delayed collider activation, and it covers both cannons'
		// bodies.
		StartCoroutine(activeBBCanonCollider());
	}

	IEnumerator activeBBCanonCollider()
	{
		// The colliders are switched on one second after the shot, not at the moment of firing.
		yield return new WaitForSeconds(1);
		
		GameObject.Find("BubbleBlastInBoatCannon").transform.FindChild("BBBody").GetComponent<Collider>().enabled = true;
		GameObject.Find("BubbleBlastInBoatCannon002").transform.FindChild("BBBody").GetComponent<Collider>().enabled = true;
	}

	public void ExploseNow002()
	{
		// Same steps as ExploseNow for the 002 cannon, but no coroutine is started; its body's
		// collider is enabled by the one started in ExploseNow.
		Instantiate(explosion,transform.position,transform.rotation);
		GameObject.Find("BubbleBlastInBoatCannon002").transform.FindChild("BBBody").gameObject.AddComponent<Rigidbody>();
		GameObject.Find("BubbleBlastInBoatCannon002").transform.FindChild("BBBody").gameObject.AddComponent<SphereCollider>();
		GameObject.Find("BubbleBlastInBoatCannon002").transform.FindChild("BBBody").gameObject.GetComponent<Rigidbody>().mass = 1000;
		GameObject.Find("BubbleBlastInBoatCannon002").transform.FindChild("BBBody").gameObject.GetComponent<Rigidbody>().useGravity = false;
		
		GameObject.Find("BubbleBlastInBoatCannon002").transform.FindChild("BBBody").gameObject.GetComponent<Renderer>().enabled = true;
		GameObject.Find("BubbleBlastInBoatCannon002").transform.FindChild("BBBody").transform.FindChild("BBEye1").gameObject.GetComponent<Renderer>().enabled = true;		
		GameObject.Find("BubbleBlastInBoatCannon002").transform.FindChild("BBBody").transform.FindChild("BBEye2").gameObject.GetComponent<Renderer>().enabled = true;
		
		GlobalVariable.playSound(GlobalVariable.enumSounds.cannonSound);
	}

	public void MakeBBCubeAffraid()
	{
		// This SendMessage requires a receiver, unlike the one in ExploseCage, so Unity logs an
		// error if CubeBody has no switchSourcilFromRayCast method.
		GameObject.Find("BubbleBlastRectangleAffraid").transform.FindChild("CubeBody").SendMessage("switchSourcilFromRayCast");
		GlobalVariable.playSound(GlobalVariable.enumSounds.surpriseSound);
	}

	/// <summary>
	/// This and the following Play methods each play one GlobalVariable sound and do nothing else.
	/// </summary>
	public void PlayBeastSound()
	{
		GlobalVariable.playSound(GlobalVariable.enumSounds.beastSound);
	}

	public void PlaySeaSound()
	{
		GlobalVariable.playSound(GlobalVariable.enumSounds.seaSound);
	}

	public void PlayCrySound()
	{
		GlobalVariable.playSound(GlobalVariable.enumSounds.cryingSound);
	}

	public void PlaySlapSound()
	{
		GlobalVariable.playSound(GlobalVariable.enumSounds.slapSound);
	}

	public void PlayWoohooSound()
	{
		GlobalVariable.playSound(GlobalVariable.enumSounds.woohooSound);
	}

	public void PlayFallingSound()
	{
		GlobalVariable.playSound(GlobalVariable.enumSounds.fallingSound);
	}

	public void PlayYoupiSound()
	{
		GlobalVariable.playSound(GlobalVariable.enumSounds.youpiSound);
	}

	public void PlayWoohoo2Sound()
	{
		GlobalVariable.playSound(GlobalVariable.enumSounds.woohoo2Sound);
	}
	
	/// <summary>
	/// Instance wrapper around the static flag, so it can be set through a reference to this
	/// component.
	/// </summary>
	public void SetCanEarBubbleJumpingBoat(bool v)
	{
		CanEarBubbleJumpingBoat = v;
	}

	public void ExploseCage()
	{
		// DontRequireReceiver: nothing happens if BoxCage has no ExploseMeNowForCinematic method,
		// but the youpi sound still plays.
		GameObject.Find("CageWithBB").transform.FindChild("BoxCage").SendMessage("ExploseMeNowForCinematic",SendMessageOptions.DontRequireReceiver);
		
		GlobalVariable.playSound(GlobalVariable.enumSounds.youpiSound);
		
		
	}

	/// <summary>
	/// Both values are set before LoadLevel so they are already in place when SceneLoading starts;
	/// the level requested is always 1.
	/// </summary>
	public void LoadNextLevel()
	{
		GlobalVariable.Instance.SceneToLoad = GlobalVariable.enumSceneToLoad.Game;
		GlobalVariable.Instance.LevelToLoad = 1;
		Application.LoadLevel("SceneLoading");
	}
}
