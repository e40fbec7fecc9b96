/*
 * Registers its Camera with GameManager on Awake and offers a timed shake: jiggleCam records the
 * current position and amount, and a coroutine restores that position after the given duration
 * while GameManager's isJiggling flag is held up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Camera script.
/// </summary>
public class CameraScript : MonoBehaviour
{
	private Vector3 touchStart;
	private Vector3 touchEnd;
	public GameObject GamePausePrefab;
	private float jiggleAmt = 0;
	private EQEQAnimationManager animStartManager;
	private enumAnimationInProgress AnimationInProgress = enumAnimationInProgress.None;
	private float nextUpdate;
	private GameObject goSwipeInfo;
	private float updateRate = 60f;
	private Vector3 posBeforeJiggle = new Vector3(0, 0, 0);


	private enum enumAnimationInProgress
	{
		None,
		AnimCome,
		AnimeRotate,
		Finished,
		End,
		PauseStart,
		PauseGoAhead,
		Paused,
		UnPause,
		UnPauseGoAhead,
		UnPaused
	}
	
	// Use this for initialization
	void Start()
	{
		
		
	}

	public void Awake()
	{
		// Awake runs before any Start in the scene, so GameManager has this camera before other
		// scripts' Start methods run.
		if (GameManager.Instance != null)
		{
			GameManager.Instance.mainCamera = GetComponent<Camera>();
			GameManager.Instance.setCamAnim();
		}
	}
	
	public void StartNow() {
		
	}

	
	public void jiggleCam(float amt,float duration)
	{
		// The flag is raised even when a shake is already in progress, before the early return
		// below.
		GameManager.Instance.isJiggling = true;
		
		// A zero vector means no shake is running, so a second call during a shake returns without
		// restarting the timer; a camera sitting exactly at the origin is treated the same way.
		if (posBeforeJiggle != new Vector3(0, 0, 0))
		{
			return;
		}
		
		posBeforeJiggle = this.transform.position;
		this.jiggleAmt = amt;


		StartCoroutine(jiggleCam2(duration));
	}

	IEnumerator jiggleCam2(float duration)
	{
		yield return new WaitForSeconds(duration);

		jiggleAmt = 0;

		
		
		// Restoring the saved position and resetting it to zero lets the next jiggleCam call start
		// a new shake.
		this.transform.position = posBeforeJiggle;
		posBeforeJiggle = new Vector3(0, 0, 0);
		
		GameManager.Instance.isJiggling = false;		
	}
	
}
