/*
 * Shatters an ice block as soon as it spawns. Six cube pieces are pushed away from this object's
 * position. After one second they become triggers and stop colliding with other objects, and after
 * three seconds they are destroyed.
 */
using UnityEngine;
using System.Collections;


public class IceExplosion : MonoBehaviour {

    public GameObject Cube1;
    public GameObject Cube2;
    public GameObject Cube3;
    public GameObject Cube4;
    public GameObject Cube5;
    public GameObject Cube6;

	// Use this for initialization
	void Start () {
        explode();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void explode()
    {
        float radius = 5f;
        Vector3 explosionPos = transform.position;
        // Force 4000 within radius 5 with upward modifier 1; a piece more than 5 units from the
        // centre gets no push.
        Cube1.GetComponent<Rigidbody>().AddExplosionForce(4000, explosionPos, radius, 1);
        Cube2.GetComponent<Rigidbody>().AddExplosionForce(4000, explosionPos, radius, 1);
        Cube3.GetComponent<Rigidbody>().AddExplosionForce(4000, explosionPos, radius, 1);
        Cube4.GetComponent<Rigidbody>().AddExplosionForce(4000, explosionPos, radius, 1);
        Cube5.GetComponent<Rigidbody>().AddExplosionForce(4000, explosionPos, radius, 1);
        Cube6.GetComponent<Rigidbody>().AddExplosionForce(4000, explosionPos, radius, 1);
        StartCoroutine(ColliderTrigger());
        Destroy(Cube1, 3f);
        Destroy(Cube2, 3f);
        Destroy(Cube3, 3f);
        Destroy(Cube4, 3f);
        Destroy(Cube5, 3f);
        Destroy(Cube6, 3f);
    }

    /// <summary>
    /// Runs one second in, while the pieces still exist, since their destruction is scheduled at
    /// three seconds.
    /// </summary>
    IEnumerator ColliderTrigger()
    {
        yield return new WaitForSeconds(1f);
        Cube1.GetComponent<Collider>().isTrigger = true;
        Cube2.GetComponent<Collider>().isTrigger = true;
        Cube3.GetComponent<Collider>().isTrigger = true;
        Cube4.GetComponent<Collider>().isTrigger = true;
        Cube5.GetComponent<Collider>().isTrigger = true;
        Cube6.GetComponent<Collider>().isTrigger = true;
    }
}
