using UnityEngine;

public class CageCollision : MonoBehaviour
{
    public bool collisionIsland = false;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    void OnCollisionEnter(Collision collision)
    {
        Debug.Log("collision");
        Debug.Log(collision.gameObject.name);
        // Only an object named exactly "Island" sets the flag. Nothing in this class ever clears
        // it.
        if (collision.gameObject.name == "Island")
        {
            collisionIsland = true;
        }
    }
}
