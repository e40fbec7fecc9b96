/*
 * Makes a bubble wobble by stretching its scale a little on each animateBubble call, cycling
 * through four stretch directions for twenty calls apiece. Youpi plays a cheer sound after a
 * random delay of up to two seconds.
 */
using UnityEngine;
using System.Collections;

public class BBScript : MonoBehaviour
{
    private enum enumDirection
    {
        top,
        bottom,
        left,
        right
    }

    /// <summary>
    /// Holds the current stretch phase and the number of calls spent in it; Start begins at right
    /// with a count of zero.
    /// </summary>
    private enumDirection direction;
    private int countDirection;

    public GameObject ground;
    public bool displayLog;
    // Use this for initialization
    void Start()
    {
        direction = enumDirection.right;
        countDirection = 0;
    }

    void Selfright()
    {
    }

    void FixedUpdate()
    {
        Selfright();
    }

    // Update is called once per frame

    void Update()
    {
    }

    /// <summary>
    /// Each call scales the axes of the current phase by 1.005, and twenty calls compound to about
    /// 1.105. The order right, top, bottom, left multiplies and divides every axis equally often,
    /// so after 80 calls the scale is back where it started, up to float rounding. Does nothing
    /// while the component is disabled.
    /// </summary>
    public void animateBubble()
    {
        if (!enabled) return;
        countDirection++;

        switch (direction)
        {
            case enumDirection.left:
                transform.localScale = new Vector3(transform.localScale.x * 1.005f, transform.localScale.y, transform.localScale.z * 1.005f);
                break;
            case enumDirection.right:
                transform.localScale = new Vector3(transform.localScale.x / 1.005f, transform.localScale.y, transform.localScale.z / 1.005f);
                break;
            case enumDirection.top:
                transform.localScale = new Vector3(transform.localScale.x / 1.005f, transform.localScale.y * 1.005f, transform.localScale.z * 1.005f);
                break;
            case enumDirection.bottom:
                transform.localScale = new Vector3(transform.localScale.x * 1.005f, transform.localScale.y / 1.005f, transform.localScale.z / 1.005f);
                break;
        }
        // After the twentieth call in a phase, moves to the next phase and restarts the count.
        if (countDirection >= 20)
        {
            switch (direction)
            {
                case enumDirection.left:
                    direction = enumDirection.right;
                    break;
                case enumDirection.right:
                    direction = enumDirection.top;
                    break;
                case enumDirection.top:
                    direction = enumDirection.bottom;
                    break;
                case enumDirection.bottom:
                    direction = enumDirection.left;
                    break;
            }
            countDirection = 0;
        }
    }

    public void Youpi()
    {
        StartCoroutine(PlayYoupi());
    }

    private IEnumerator PlayYoupi()
    {
        // The float Random.Range gives any delay from 0 to 2 seconds, so several bubbles told to
        // cheer at once sound staggered.
        yield return new WaitForSeconds(Random.Range(0f, 2f));
        GlobalVariable.playSound(GlobalVariable.enumSounds.youpiSound);
    }
   
}
