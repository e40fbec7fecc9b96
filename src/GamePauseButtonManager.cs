/*
 * Pause-menu buttons that react to being hit by a bubble body rather than to clicks. A hit by an
 * object named BBBody makes the button drop with gravity, turns both colliders into triggers and
 * queues a push for the next FixedUpdate. It then runs the action for pauseButtonType, and the
 * button destroys itself one second later.
 */
using UnityEngine;
using System.Collections;

public class GamePauseButtonManager : MonoBehaviour 
{
    public GlobalEnums.enumPauseButton pauseButtonType;
    private Vector3 posForce;
    private bool ToAddForce;

    private bool CantFallDown = false;

	void FixedUpdate ()
    {
        // ToAddForce is set in OnCollisionEnter, so the push is applied in the next physics step.
        if (ToAddForce)
        {
            ToAddForce = false;
            GetComponent<Rigidbody>().AddForceAtPosition(Vector3.forward * 3000, posForce);
        }
    }

    // Update is called once per frame
	void Update () 
    {
	
	}

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name == "BBBody")
        {
            // Destroy takes effect at the end of the frame, so the same collider can still be set
            // to trigger below.
            Destroy(collision.gameObject.GetComponent<Collider>());
            if (!CantFallDown)
            {

                collision.gameObject.GetComponent<Collider>().isTrigger = true;
                GetComponent<Rigidbody>().useGravity = true;
                GetComponent<Collider>().isTrigger = true;
                // The bubble's position becomes the point where the push is applied; an off-centre
                // point adds spin to the button.
                posForce = collision.transform.position;
                ToAddForce = true;
                switch (pauseButtonType)
                {
                    case GlobalEnums.enumPauseButton.BackToHome:
                        // Clears the pause state on GameManager directly, then leaves for the menu
                        // after a delay.
                        GameManager.Instance.pauseControler.activatePause = false;
                        GameManager.Instance.animationPauseStep =
                            GlobalEnums.enumAnimationPauseStep.None;
                        GameManager.Instance.pauseAnimationRunning = false;
                        GameManager.Instance.paused = false;
                        StartCoroutine(backToHome());
                        GameManager.Instance.dontSendBubbles1sec();
                        break;
                    case GlobalEnums.enumPauseButton.Resume:
                        GameManager.Instance.UnPauseNow();
                        GameManager.Instance.dontSendBubbles1sec();
                        GameManager.Instance.uiRootGUI.gamePauseButton.setPauseImage(false);
                        break;
                    case GlobalEnums.enumPauseButton.MoreGames:
                        PluginScript.Instance.showMoreGames();
                        GameManager.Instance.dontSendBubbles1sec();
                        GameManager.Instance.reloadPausePrefab();
                        break;
                }
                // One second is longer than the half-second wait in backToHome, so that coroutine
                // finishes before this object goes away.
                Destroy(gameObject, 1);
                // Replaces any earlier constraints on the bubble, leaving only its Z position
                // locked.
                collision.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
            }
        }
    }

    IEnumerator backToHome()
    {
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevel("MenuScene");
    }
}
