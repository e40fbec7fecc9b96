/*
 * Keeps the selected movable object from sinking into this trigger by lifting its parent until the
 * object sits on top.
 */
using UnityEngine;

public class BuildScript : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void OnTriggerStay(Collider other)
    {
        Vector3 size = this.GetComponent<Collider>().bounds.size;
        Vector3 sizeObject = other.bounds.size;

        if (!SaveManager.Instance.objectAbleToMove.containName(other.gameObject.name)) return;
        if (other.gameObject != EditorManager.Instance.ObjetSelected) return;

        // Rest height is this centre y plus both half heights: centre 0 and heights 2 and 1 give
        // 1.5, so a parent at 1.0 snaps up to 1.5.
        if (other.transform.parent.position.y < (transform.position.y + size.y / 2 + sizeObject.y / 2))
        {
            other.transform.parent.position = new Vector3(other.transform.parent.position.x, transform.position.y + size.y / 2 + sizeObject.y / 2, other.transform.parent.position.z);
        }
    }
}
