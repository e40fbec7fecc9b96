/*
 * Breaks an object when a hit is hard enough: the collision's relative velocity is scaled by a
 * mass from UsedMass and compared with 200. On breaking, the object hides itself and spawns the
 * instantiateOnBreak prefab at its position with one of four random flips and the parent's scale.
 * It then plays a breaking sound and destroys the parent. The breaked flag and the nulling of
 * instantiateOnBreak each stop a second break.
 */
using UnityEngine;

public class FractureNix : MonoBehaviour 
{
    public GameObject instantiateOnBreak;
	
    private bool breaked;
    public bool isRectangle;
	// Use this for initialization
	void Start () 
	{
		breaked = false;
        if (GlobalVariable.isDebug)
            Debug.LogError("TODO preload prefab Fracture");
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

    void OnCollisionEnter(Collision collision)
    {
        if (breaked)
            return;

        if (instantiateOnBreak != null)
        {
            // Example: relative speed 50 and used mass 3 give 150, so nothing breaks; speed 80
            // with the same mass gives 240 and breaks.
            Vector3 adjustedVelocity = collision.relativeVelocity * UsedMass(collision);
            if (adjustedVelocity.magnitude > 200f && !breaked)
            {
                breaked = true;
                gameObject.SetActive(false);
                Quaternion rotationAngle;
                // Unity's float Random.Range includes its upper bound, so the cast can give 4 on
                // rare calls, which the default case treats as no extra rotation.
                switch ((int) UnityEngine.Random.Range(0f, 4f))
                {
                    case 0:
                        rotationAngle = Quaternion.Euler(0, 90, 0);
                        break;
                    case 1:
                        rotationAngle = Quaternion.Euler(180, 0, 0);
                        break;
                    case 2:
                        rotationAngle = Quaternion.Euler(0, -90, 0);
                        break;
                    case 3:
                        rotationAngle = Quaternion.Euler(180, -90, 0);
                        break;
                    default:
                        rotationAngle = Quaternion.Euler(0, 0, 0);
                        break;
                }
                GameObject _prefabToAdd = (GameObject)Instantiate(instantiateOnBreak, transform.position, transform.rotation * rotationAngle);
                // Scale is copied from the parent, not this object, and rectangles double it on Y.
                _prefabToAdd.transform.localScale = transform.parent.localScale;
                if (isRectangle)
                {
                    _prefabToAdd.transform.localScale = new Vector3(_prefabToAdd.transform.localScale.x,
                            _prefabToAdd.transform.localScale.y * 2,
                            _prefabToAdd.transform.localScale.z);
                }
                instantiateOnBreak = null;
                GlobalVariable.playSound(GlobalVariable.enumSounds.bottlebreakSound);
                Destroy(gameObject.transform.parent.gameObject);
            }
        }
    }

    /// <summary>
    /// Returns the smaller mass when both sides have rigidbodies, otherwise the one that exists,
    /// and 1 when neither has one. Example: masses 3 and 5 give 3.
    /// </summary>
    private float UsedMass(Collision collision)
    {
        if (collision.rigidbody)
        {
            if (GetComponent<Rigidbody>())
            {
                if (collision.rigidbody.mass < GetComponent<Rigidbody>().mass)
                    return collision.rigidbody.mass;
                else
                    return GetComponent<Rigidbody>().mass;
            }
            else
            {
                return collision.rigidbody.mass;
            }
        }
        else
        {
            if (GetComponent<Rigidbody>())
            {
                return GetComponent<Rigidbody>().mass;
            }
            return 1f;
        }
    }
}
