/*
 * Moves this object to wherever a finger touches, listening to the global finger-down event only
 * while enabled.
 */
using UnityEngine;

public class MoveToFinger : MonoBehaviour
{
    private void OnEnable()
    {
        FingerGestures.OnFingerDown += OnFingerDown;
    }

    private void OnDisable()
    {
        FingerGestures.OnFingerDown -= OnFingerDown;
    }

    private void OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        transform.position = GetWorldPos(fingerPos);
    }

    private Vector3 GetWorldPos(Vector2 screenPos)
    {
        Camera cam = Camera.main;
        // Depth is the z gap to the main camera, so the object keeps its current depth when the
        // camera faces along z.
        return cam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, Mathf.Abs(transform.position.z - cam.transform.position.z)));
    }
}
