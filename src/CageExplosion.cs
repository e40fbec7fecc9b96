/*
 * Breaks open a cage to free the bubble inside. ExploseMeNow and ExploseMeNowForCinematic only
 * raise a flag, and the next Update does all the work once. That work spawns sparkles and a live
 * BubbleBlast where the caged placeholder child sits, tunes the new bubble's physics and removes
 * the cage colliders. It then blows the bars and top outward and launches the bubble upward. Three
 * seconds later the cage object is deactivated.
 */
using UnityEngine;
using System.Collections;

public class CageExplosion : MonoBehaviour {

	public bool exploseNow = false;
	/// <summary>
	/// Guards Update so the explosion runs only once, even though exploseNow stays true.
	/// </summary>
	private bool explosed = false;
	
    public GameObject BubbleBlast;
    public PhysicMaterial BouncyEffect;

    /// <summary>
    /// Used as the reach of the explosion force applied to the bars and top.
    /// </summary>
    public float radius = 100f;
	public float power = 1f;

    public GameObject Sparkles;

    /// <summary>
    /// In cinematic mode the placeholder bubble is only hidden instead of destroyed.
    /// </summary>
    private bool isCinematicExplosion = false;

	// Use this for initialization
	void Start () {
	}


    public void ExploseMeNow()
    {
        exploseNow = true;
    }

    public void ExploseMeNowForCinematic()
    {
        isCinematicExplosion = true;
        exploseNow = true;
    }

	
    // Update is called once per frame
	void Update () {
	    if (exploseNow && !explosed)
        {
            Instantiate(Sparkles, transform.position, transform.rotation);
            // Spawned at the placeholder's position with no rotation; the placeholder is hidden or
            // destroyed right after.
            GameObject viveBubble =(GameObject) Instantiate(BubbleBlast, transform.FindChild("BubbleBlastInCage").position, Quaternion.identity);
            viveBubble.tag = "BubbleBlastInCage";
            if (isCinematicExplosion == true)
                transform.FindChild("BubbleBlastInCage").gameObject.SetActive(false);
            else
                Destroy(transform.FindChild("BubbleBlastInCage").gameObject);
            // Leaves only Y movement free and locks all rotation, so the freed bubble rises and
            // falls in a straight line.
            viveBubble.transform.FindChild("BBBody").gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionZ;
            viveBubble.transform.FindChild("BBBody").gameObject.GetComponent<Collider>().material = BouncyEffect;
            viveBubble.transform.FindChild("BBBody").FindChild("BBPoids").gameObject.GetComponent<Collider>().material = BouncyEffect;
            viveBubble.transform.FindChild("BBBody").gameObject.GetComponent<Rigidbody>().mass = 5f;
            viveBubble.transform.FindChild("BBBody").gameObject.GetComponent<Rigidbody>().drag = 0.15f;
            viveBubble.transform.FindChild("BBBody").FindChild("BBPoids").gameObject.GetComponent<Rigidbody>().mass = 5f;
            explosed = true;
            // Taken from the new bubble before the upward force moves it, so the bars fly outward
            // from the bubble's spot.
            Vector3 explosionPos = viveBubble.transform.position;
            // Children tagged as cage colliders are removed in their own pass before the bars are
            // handled.
            foreach (Transform tr in transform)
            {
                if (tr.tag == "CageCollider")
                {
                    Destroy(tr.gameObject);
                }
            }
            foreach (Transform tr in transform)
            {
                if (tr.name == "CageBarreau" || tr.name == "CageHaut")
                {
                    // The bars and top get rigidbodies only now, so they stay static while the
                    // cage is intact. Each gets mass 3 and a force of 1000 with upward modifier 1
                    // within radius.
                    tr.gameObject.AddComponent<Rigidbody>();
                    tr.gameObject.GetComponent<Rigidbody>().useGravity = true;
                    tr.gameObject.GetComponent<Rigidbody>().mass = 3f;
                    tr.GetComponent<Rigidbody>().AddExplosionForce(1000f, explosionPos, radius, 1f);
                }
                else if (tr.name == "CageBas")
                {
                    tr.gameObject.SetActive(false);
                }
            }
            // Default ForceMode.Force applied once: an upward push of 6000 on the body whose mass
            // was set to 5.
            viveBubble.transform.FindChild("BBBody").GetComponent<Rigidbody>().AddForce(Vector3.up * 6000);
            StartCoroutine(delayedActiveFalse(gameObject));
        }
	}

    /// <summary>
    /// Deactivating the cage also hides all its remaining children, including the flung bars.
    /// </summary>
    IEnumerator delayedActiveFalse(GameObject go)
    {
        yield return new WaitForSeconds(3f);
        go.SetActive(false);
    }

    void OnCollisionEnter(Collision collision)
    {

    }
}
