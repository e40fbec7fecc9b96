using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    public Vector3 direction;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        // direction is in degrees per second on each axis, scaled by deltaTime.
        transform.Rotate(direction * Time.deltaTime);
    }
}
