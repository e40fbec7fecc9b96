/*
 * Keeps an object, or its parent when it has one, from resting inside other trigger colliders.
 * FixedUpdate records the local position as the last good one, unless a contact was reported since
 * the last step. A contact with a collider named Island pushes that position up and applies it;
 * any other contact snaps the object back to it.
 */
using UnityEngine;


public class RefuseCollision : MonoBehaviour
{
    Vector3 previousPosition = Vector3.zero;

    bool err = false;
    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
        // After a step in which a trigger fired, the position is not recorded; err is cleared so
        // that the following step records again.
        if (!err)
        {
            if (transform.parent)
            {
                previousPosition = transform.parent.localPosition;
            }
            else
            {
                previousPosition = transform.localPosition;
            }
        }
        err = false;
    }

    void OnTriggerEnter(Collider other)
    {
        // Entering is handled the same way as staying, so the first contact already moves the
        // object.
        OnTriggerStay(other);
    }
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.name.Equals("Island"))
        {
            if (transform.parent)
            {
                // On the island, the object is raised by 0.2 more each time a contact is reported,
                // until it no longer touches the island.
                transform.parent.localPosition = previousPosition += new Vector3(0f, 0.2f, 0f);
            }
            else
            {
                transform.localPosition = previousPosition += new Vector3(0f, 0.2f, 0f);
            }
        }
        else
        {
            if (transform.parent) 
            {
		
                transform.parent.localPosition = previousPosition;
            }
            else
            {
            
                transform.localPosition = previousPosition;
            }
        }

        err = true;

    }
}
