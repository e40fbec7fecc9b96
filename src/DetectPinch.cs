using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Detect pinch.
/// Ca draggue ecoute cest le bordel
/// </summary>
public class DetectPinch : MonoBehaviour
{
	private const float pinchRatio = 0.05f;
	private const float minPinchDistance = 0;
	private Vector3 touchStart;
	private Vector3 touchEnd;

	/// <summary>
	/// Pixels a finger must move before a touch counts as a swipe instead of a tap. Start raises
	/// this to 15 on Android.
	/// </summary>
	private int distanceDeltaToMoveDetection = 10;
	public bool hasRotate;
	public GameObject Ball;
	private int touchCount;
	private Touch[] touches;
	private bool movingCamera;
	

	private Vector2 ScrollTouchOrigin; // The origin for the current scroll
	
	
	
	public enum enumTouchAction
	{
		None,
		Move,
		Shoot
	}
	private enumTouchAction touchAction;
	private bool rotateCamera;
	public bool zalriviaIsOpen;



	#region zalrivia events

	private void ZALRIVIAListOpen()
	{
		
		// Ads are hidden while the list is open. Taps that end in that state fire nothing.
		PluginScript.Instance.hidePub();
		
		zalriviaIsOpen = true;
	}
	
	private void ZALRIVIAListClose()
	{
		zalriviaIsOpen = false;
		
		
	}

	#endregion
	
	private static Dictionary<string, int> ck;
	
	// Use this for initialization
	void Start()
	{
		if (GlobalVariable.isDebug)
		{
			Debug.Log("DetectPinch Start");
		}

		// Affiche l'icon de Sound suivant la sound actuelle
		if (GameManager.Instance.uiRootGUI != null)
		{
			
			
			GameManager.Instance.uiRootGUI.setPauseImage(false);
			

			GameManager.Instance.uiRootGUI.setSoundImage(GlobalVariable.Instance.SoundIsOn);
		}
		
		
		iTouch.ResetTouch();

		if (Application.platform == RuntimePlatform.Android)
		{
			distanceDeltaToMoveDetection = 15;
		}
		
		
	}
	
	// Update is called once per frame
	void Update()
	{

		// Si jeu pas fini
		if (!GameManager.Instance.gameFinished)
		{
			

		
			// Each of these states blocks both swiping and firing for the current frame.
			if (GameManager.Instance.isJiggling)
			{
				// Rien du tout
				return;
			}
		
			// Pour ne pas bouger pendant le tuto
			if (GameManager.Instance.tutoIsRunning)
			{
				return;
			}

			// Arreter la cam si readyCanon pas OK
			if (!GameManager.Instance.gameReady)
			{
				return;
			}

			// If pause is true i don't move the camera
			// If Pause is true
			if (GameManager.Instance.isPaused)
			{
				return;
			}
			
			//If Animation is running, we can't move te camera
			if (GlobalVariable.Instance.AnimationIsRunning)
			{
				return;
			}
			
			if (GameManager.Instance.dontSendBubble)
			{
				// On ne bouge pas la camera aussi
				return;
			}

			touchCount = Input.touchCount;
		
			if (touchCount > 0 && !GameManager.Instance.gameFinished)
			{
				touches = Input.touches;
				// All touches share touchStart, touchAction and movingCamera, so several fingers
				// mix their state.
				foreach (var touch in touches)
				{
					// Detect user press
					if (touch.phase == TouchPhase.Began)
					{
						movingCamera = false;
						touchAction = enumTouchAction.None;
						touchStart = touch.position;
					}
					//Detect user move
					else if (touch.phase == TouchPhase.Moved)
					{
						float distance = Vector2.Distance(touchStart, touch.position);
						
						// Once past the threshold, movingCamera keeps every later move of this
						// touch rotating, however small the move.
						if (distance > distanceDeltaToMoveDetection || movingCamera)
						{
							movingCamera = true;
							touchAction = enumTouchAction.Move;
							
							touchEnd = touch.position;
							
							rotateCamera = true;
							DoRotate(distance);

							// touchStart is reset after each move, so each rotation uses only the
							// latest step.
							touchStart = touch.position;
						}

					}
						

					//Detect user end finger
					else if (touch.phase == TouchPhase.Ended)
					{
						movingCamera = false;
						rotateCamera = false;
						//No move during up
						if (touchAction == enumTouchAction.None)
						{
							if (zalriviaIsOpen)
							{
								// This leaves Update, so any touches left in this frame are
								// skipped.
								return;
							}

							// Create the ball
							GameObject ThisBall;
							Vector3 SelectionPosition = Camera.main.ScreenToWorldPoint(new Vector3(transform.position.x, transform.position.y, 0f));

							ThisBall = (GameObject)Instantiate(Ball, SelectionPosition, Quaternion.identity);

							GameObject ThisBallBody = ThisBall.transform.Find("BBBody").gameObject;

							// Aims with Input.mousePosition, which Unity maps to the touch on
							// mobile.
							FireBubbleShot2(ThisBallBody);

							GlobalVariable.playSound(GlobalVariable.enumSounds.swingSound);

							GameManager.Instance.sentBubbleBlast();

							// The pick happens after the ball is fired. Only an object named
							// CubeBody reacts.
							GameObject objCurr = Common.GetClickedItemOnMouse(Camera.main);

							if (objCurr != null)
							{
								// On vérifie l'objet cliqué et on appelle la méthode ad hoc
								switch(objCurr.name)
								{
									case "CubeBody":
										objCurr.SendMessageUpwards("switchSourcilFromRayCast",SendMessageOptions.DontRequireReceiver);
										break;
									default:
										break;
								}


							}

							touchAction = enumTouchAction.None;
						}
							
						
					}
					
					else if (touch.phase == TouchPhase.Canceled)
					{
						touchAction = enumTouchAction.None;
						rotateCamera = false;
						movingCamera = false;
					}
				}
			}
		
			return;
		}
		
	}

	
	/// <summary>
	/// ratio is a distance, so it is zero or more, and zero rotates nothing. Angle = horizontal
	/// finger travel × 10 × deltaTime around SolCube's vertical axis. For example, 30 px at 60 fps
	/// turns 5 degrees.
	/// </summary>
	private void DoRotate(float ratio)
	{
		
		// Checks paused, a different flag from the isPaused tested in Update.
		if (GameManager.Instance.paused)
			// Pas faire de rotation si la partie est en pause
			return;

		if (!rotateCamera)
			return;

		if (ratio > 0f)
		{
			transform.RotateAround((GameObject.Find("SolCube")).transform.position, new Vector3(0, 1, 0), -(touchStart.x - touchEnd.x) * 10 * Time.deltaTime);
		}

		else if (ratio < 0f)
		{
			transform.RotateAround((GameObject.Find("SolCube")).transform.position, new Vector3(0, 1, 0), (touchEnd.x - touchStart.x) * 10 * Time.deltaTime);
		}



		// rotateCamera works once per set: Update must set it again before each rotation.
		rotateCamera = false;


		

	}
	
	
private	void FireBubbleShot2(GameObject go)
	{
		Vector3 origin = transform.position;
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// Aims at the point on the tap ray that lies as far away as SolCube is from the camera.
		float distance = Vector3.Distance(GameObject.Find("SolCube").transform.position,transform.position);
		
		Vector3 point = ray.GetPoint (distance);
		
		// direction points from that point back to the camera, which is why the offset and the
		// force below are negated.
		Vector3 direction = origin - point;
		
		direction.Normalize();
		
		// Position au debut
		go.transform.position += direction*(-Camera.main.near-go.GetComponent<Collider>().bounds.size.x);
		
		go.GetComponent<Rigidbody>().useGravity = false;
		// An impulse of 1000 along the tap ray, with no pull from gravity.
		go.GetComponent<Rigidbody>().AddForce(direction * -1000, ForceMode.Impulse);
	}
	

}
