/*
 * Handles a fired projectile's collisions. A hit faster than 8 units per second plays a sound
 * picked from the name or tag of what it struck and may raise hit counters on GameManager. Every
 * collision that gets past the guard schedules removal of the parent object four seconds later and
 * switches gravity on. Start separately schedules that removal for fifteen seconds after spawning.
 * The cannotCollidAnymore flag, set by StopCollideNow, makes later collisions do nothing.
 */
using UnityEngine;

public class BBScriptFire : MonoBehaviour
{
    public bool displayLog;
    private bool cannotCollidAnymore;
    public bool gravity;

    public AudioClip soundHurt;
    public AudioClip soundSlap;
    public AudioClip soundStone;
    public AudioClip soundBottleBreak;
    public AudioClip soundMetalBong;
    public AudioClip soundCrate;
    public AudioClip soundBoxGift;

    /// <summary>
    /// Set on the first fast hit on the Island, so the ground counter counts this projectile once.
    /// </summary>
    public bool GroundTouched = false;
    public bool PalmTouched = false;
    // Use this for initialization
    void Start()
    {
        // Removes the whole parent hierarchy, not just this object, even if the projectile never
        // hits anything.
        Destroy(gameObject.transform.parent.gameObject, 15);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
    }

    void OnCollisionEnter(Collision collision)
    {
        if (cannotCollidAnymore)
            return;

        // Relative speed between the two bodies. Slower touches play no sound and change no
        // counter, but they still reach the removal and gravity steps below.
        if (collision.relativeVelocity.magnitude > 8)
        {
            // Branches are tried in order and only the first match plays. In the rock and crate
            // branches a tag check runs before the name checks.
            if (collision.transform.name == "BBBody" || collision.transform.name == "BBBodyBomb")
            {
                GlobalVariable.playSound(GlobalVariable.enumSounds.ouchSound);
            }
            else if (collision.transform.name == "CubeBody" || collision.transform.name == "WorldPrevious" || collision.transform.name == "WorldNext"
                || collision.transform.name == "BubbleBlastRectangleBtnMenu" || collision.transform.name == "BubbleBlastRectangleBtnMoreGames" || collision.transform.name == "BubbleBlastRectangleBtnResume")
            {
                GlobalVariable.playSound(GlobalVariable.enumSounds.slapSound);
            }
            else if (collision.transform.tag == "Rock" || collision.transform.name == "PlankRock2x2" || collision.transform.name == "PlankRock4x2"
                || collision.transform.name == "PlankRockHeavy2x2" || collision.transform.name == "PlankRockHeavy4x2")
            {
                GlobalVariable.playSound(GlobalVariable.enumSounds.stoneSound);
            }
            else if (collision.transform.name == "BoxCage")
            {
                GlobalVariable.playSound(GlobalVariable.enumSounds.metalbongSound);
            }
            else if (collision.transform.tag == "Crate" || collision.transform.tag == "Barrel" || collision.transform.name == "Palm" || collision.transform.name == "PlankWood2x2"
                || collision.transform.name == "PlankWood4x2")
            {
                // Palm shares the crate sound but also counts palm-tree hits; like the other
                // counters, this happens only for fast impacts.
                if (collision.transform.name == "Palm")
                {
                    GameManager.Instance.BubbleFireOnPalmTreeCounter++;
                }
                GlobalVariable.playSound(GlobalVariable.enumSounds.crateSound);
            }
            else if (collision.transform.name == "GiftBox")
            {
                GlobalVariable.playSound(GlobalVariable.enumSounds.giftboxSound);
            }
            else if (collision.transform.name == "Island" && !GroundTouched)
            {
                GroundTouched = true;
                GameManager.Instance.BubbleFireOnGroundCounter++;
            }

        }

        Destroy(gameObject.transform.parent.gameObject, 4);

        // Only the first collision enables gravity, so the projectile flies straight until it hits
        // something and drops afterwards.
        if (!gravity)
        {
            gravity = true;
            GetComponent<Rigidbody>().useGravity = true;
        }
    }

    void OnCollisionExit(Collision collision)
    {
    }

    void OnCollisionStay(Collision collision)
    {
    }

    /// <summary>
    /// Removes the collider as well as setting the flag, so no further contacts are reported.
    /// </summary>
    void StopCollideNow()
    {
        cannotCollidAnymore = true;
        Destroy(GetComponent<Collider>());

    }
	
}
