/*
 * While another collider stays in this trigger, OnTriggerStay keeps it resting on top of the
 * island. If the object's position, or its parent's position when it has a parent, is below the
 * island's position plus half of both heights, it is lifted to that height plus 0.01.
 */
using UnityEngine;

public class IslandCollider : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerStay(Collider other)
    {
        Vector3 sizeIsland = GetComponent<Collider>().bounds.size;
        Vector3 sizeItem = other.bounds.size;
        
        if (other.transform.parent)
        {
            // Example: island at y 0 with height 2 and an item of height 1 give a floor of 1.5; a
            // parent at 1.2 moves to 1.51, and one at 1.6 is left alone.
            if (other.transform.parent.position.y < this.transform.position.y + (sizeIsland.y / 2) + (sizeItem.y / 2))
            {
                other.transform.parent.position = new Vector3(other.transform.parent.position.x, this.transform.position.y + (sizeIsland.y / 2) + (sizeItem.y / 2) + 0.01f, other.transform.parent.position.z);
            }
        }
        else
        {
            if (other.transform.position.y < this.transform.position.y + (sizeIsland.y / 2) + (sizeItem.y / 2))
            {
                other.transform.position = new Vector3(other.transform.position.x, this.transform.position.y + (sizeIsland.y / 2) + (sizeItem.y / 2) + 0.01f, other.transform.position.z);
            }
        }
    }
}
