/*
 * ResetTouch is static with an empty body, so calls do nothing.
 */
using UnityEngine;

public class iTouch : MonoBehaviour
{
    public static void ResetTouch()
    {
    }
}
