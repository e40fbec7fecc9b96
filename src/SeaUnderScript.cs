using UnityEngine;

public class SeaUnderScript : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Anything landing in the water is destroyed from its root. Only BBScriptFire bubbles are
    /// counted first.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        // 3 : falling in the water so destroy
        if (collision.transform.GetComponent<BBScriptFire>() != null)
            GameManager.Instance.BubbleFireInWaterCounter++;

        DestroyRootParent(collision.transform);
    }

    /// <summary>
    /// Climbs to the topmost parent so the whole hierarchy goes, not only the child that collided.
    /// </summary>
    private void DestroyRootParent(Transform t)
    {
        if (t.parent != null)
            DestroyRootParent(t.parent);
        else
            Destroy(t.gameObject);
    }
}
