/*
 * Keeps a marker halfway between the main camera and the BB object, turned to face the camera, and
 * pulses its size. Update rebuilds the position from scratch each frame, so the offset applied in
 * Start lasts only until the first Update.
 */
using UnityEngine;

public class TargetScript : MonoBehaviour
{
    public GameObject BB;//BubbleTarget
    private int countDirection;
    private enumDirection direction;

    // Use this for initialization
    private void Start()
    {
        Vector3 directionToCamera = Camera.main.transform.position - BB.transform.position;
        directionToCamera.Normalize();
        transform.position += directionToCamera * Camera.main.near;
        direction = enumDirection.up;
    }

    // Update is called once per frame
    private void Update()
    {
        transform.position = Camera.main.transform.position;

        // prevent touch target background when target is onBubble.
        Vector3 directionToCamera = Camera.main.transform.position - BB.transform.position;
        directionToCamera.Normalize();
        float dist = Vector3.Distance(Camera.main.transform.position, BB.transform.position) / 2;
        // The unit vector points from BB to the camera, so stepping back half the distance from
        // the camera lands on the midpoint: a camera 10 units from BB puts the marker 5 from each.
        transform.position -= directionToCamera * dist;

        transform.LookAt(Camera.main.transform);
        animateTarget();
    }

    //AnimateTarget
    public void animateTarget()
    {
        if (enabled == false)
            return;

        countDirection++;
        switch (direction)
        {
            case enumDirection.up:
                transform.localScale = new Vector3(transform.localScale.x * 1.005f, transform.localScale.y * 1.005f, transform.localScale.z);
                break;

            case enumDirection.down:
                transform.localScale = new Vector3(transform.localScale.x / 1.005f, transform.localScale.y / 1.005f, transform.localScale.z);
                break;
        }
        // After 20 calls the direction flips; 20 growths of 1.005 scale x and y by about 1.105,
        // and the 20 shrinks that follow undo it.
        if (countDirection >= 20)
        {
            switch (direction)
            {
                case enumDirection.up:
                    direction = enumDirection.down;
                    break;

                case enumDirection.down:
                    direction = enumDirection.up;
                    break;
            }
            countDirection = 0;
        }
    }

    private enum enumDirection { up, down };
}
