/*
 * Makes a physics bomb that explodes once, either when its speed drops sharply or when it touches
 * an object whose name or tag is in the shared GlobalVariable list. Update watches the speed drop
 * and also spins two eye children in opposite directions, while OnCollisionEnter handles contact.
 * Both routes end in explode, which pushes nearby listed rigidbodies, hides the bomb, plays a
 * sound, shakes the camera and removes the parent object two seconds later. The explosed flag
 * keeps a second explosion from firing.
 */
using UnityEngine;

public class BBBomb : MonoBehaviour {
	public Transform explosion;
	public AudioClip explosionSound;

    private bool explosed = false;
	public float radius = 1.5f;
	public float power = 5f;
    private float oldVelocity;
    private float crashThreshold = 10.0f;
    // Use this for initialization
    void Start () {
		oldVelocity = GetComponent<Rigidbody>().velocity.sqrMagnitude;
		// Both sides of the test hold squared speeds, so the threshold is squared too: 10 becomes
		// 100.
		crashThreshold *= crashThreshold; //test faster with squared magnitude
    }
	
	// Update is called once per frame
	void Update () {
        if (explosed)
            return;

           // Example: the squared speed falls from 150 to 40, a drop of 110, which exceeds 100.
           // Since 40 is also above 10, the bomb explodes; a body that has nearly stopped does
           // not.
           if (oldVelocity - GetComponent<Rigidbody>().velocity.sqrMagnitude > crashThreshold)
            {
			if (GetComponent<Rigidbody>().velocity.sqrMagnitude > 10f)
			{
				explode();
			}
		}
		
		oldVelocity = GetComponent<Rigidbody>().velocity.sqrMagnitude;



        transform.FindChild("BBEyeLeft").RotateAround(Vector3.forward, -0.1f);
        transform.FindChild("BBEyeRight").RotateAround(Vector3.forward, 0.1f);
		
	}
	
	void FixedUpdate () {
	
	}
	
	
	void OnCollisionEnter (Collision collision)
	{
        if (explosed)
            return;
        if (GameManager.Instance.gameFinished)
            return;

        // Contact with anything whose name and tag are both absent from the list is ignored.
        if (!GlobalVariable.Instance.BBBombExplosionItemList.Contains(collision.transform.name) && !GlobalVariable.Instance.BBBombExplosionItemList.Contains(collision.transform.tag))
            return;
	
		explode();	
	}
	
	void explode(){
		GameManager.Instance.ExplodedBombCounter++;
		
		Vector3 explosionPos = transform.position;
		Collider[] colliders = Physics.OverlapSphere (explosionPos, radius);
		foreach (Collider hit in colliders) {
			if (hit){
                // Only listed colliders get the fixed force of 20000, with an upward modifier of
                // 3.
                if (GlobalVariable.Instance.BBBombExplosionItemList.Contains(hit.name) || GlobalVariable.Instance.BBBombExplosionItemList.Contains(hit.tag))
				     hit.GetComponent<Rigidbody> ().AddExplosionForce (20000, explosionPos, radius, 3.0f);
            }
		}


        gameObject.SetActive(false);

        if (!explosed)
            explosed = true;

        GameManager.Instance.playSound(GlobalVariable.enumSounds.cannonSound);


        // This destroys the parent, so the bomb is expected to sit under a parent object.
        Destroy(gameObject.transform.parent.gameObject, 2.0f); //ball destroying

        GameManager.Instance.jiggleCam(0.5f, 0.75f);
    }
		
}
