/*
 * On its first collision with an object named CubeBody, pushes that object away from the cannon
 * and then turns the cannon into a heavy, falling body. The collisionDone flag stops this from
 * repeating.
 */
using UnityEngine;

public class BBCannon : MonoBehaviour {

    private bool collisionDone = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnCollisionEnter (Collision collision)
	{
		if (collision.transform.name == "CubeBody" && !collisionDone)
		{
			Vector3 dir = collision.transform.position - transform.position;
            collision.transform.GetComponent<Rigidbody>().AddForce(dir.normalized * 10000);
            transform.GetComponent<Rigidbody>().mass = 1000;
            transform.GetComponent<Rigidbody>().useGravity = true;

            collisionDone = true;

		}
    }
}
