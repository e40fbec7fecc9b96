/*
 * Keeps one music source alive across scenes. It plays when sound is on, can fade out, and
 * restores its volume after stopping or fading, restarting if Play was called during the fade.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : MonoBehaviour 
{
	#region MusicPlayer Variable
	/// <summary>
	/// Cleared by FadeOutMusic and set by Play. Checked when a fade ends to decide whether to start
	/// the music again.
	/// </summary>
	bool playAgain = false;
	/// <summary>
	/// Volume read in Awake. Stop and the fade restore it, so the next Play starts at this level.
	/// </summary>
	float volumeOrigin = 0f;
	#endregion
	
	#region MusicPlayer intance
	static MusicPlayer instance = null;
	/// <summary>
	/// Only Awake sets it, so it is null until a MusicPlayer has awoken.
	/// </summary>
	public static MusicPlayer Instance
	{
		get
		{
			return instance;
		}	
	}
	#endregion
	
	void Awake()
	{
		if(instance != null && instance != this)
		{
			Destroy(this);
			Destroy(gameObject);
			return;
		}
		instance = this;
		volumeOrigin = GetComponent<AudioSource>().volume;
		DontDestroyOnLoad(gameObject);

		Play();
	}

	public void Play()
	{
		if(GlobalVariable.Instance.SoundIsOn == false)
		{
			Stop();
			return;
		}
		playAgain = true;
		if(!GetComponent<AudioSource>().isPlaying)
			GetComponent<AudioSource>().Play();
	}

	public void Stop()
	{
		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().volume = volumeOrigin;
	}

	public void FadeOutMusic()
	{
		playAgain = false;
		StartCoroutine(FadeMusic());
	}
	
	/// <summary>
	/// Lerp by Time.deltaTime removes that fraction of the volume each frame. At 60 fps a volume of
	/// 1 drops about 1.7 percent per frame and passes 0.01 after roughly 275 frames, about 4.6
	/// seconds. If the volume is already at or below 0.01, the loop is skipped.
	/// </summary>
	IEnumerator FadeMusic()
	{
		if(GetComponent<AudioSource>() != null)
		{
			while(GetComponent<AudioSource>().volume > 0.01f)
			{
				GetComponent<AudioSource>().volume = Mathf.Lerp(GetComponent<AudioSource>().volume, 0f, Time.deltaTime);
				yield return 0;
			}

			GetComponent<AudioSource>().volume = 0;
			GetComponent<AudioSource>().Stop();
			GetComponent<AudioSource>().volume = volumeOrigin;
			if(playAgain)
			{
				Play();
			}
		}
	}
}
