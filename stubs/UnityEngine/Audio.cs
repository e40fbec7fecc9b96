// Stands in for part of the Unity engine: its audio API. Nothing is heard: playing a clip prints
// "[audio] <clip name>" and the source counts as playing for the clip's length (unscaled time).
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; } // settable so the host can give clips a length
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute;
		public bool loop;
		bool playing;
		float startedAt;

		public bool isPlaying => playing && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length);

		public void Play()
		{
			if (clip == null) return;
			playing = true;
			startedAt = Time.realtimeSinceStartup;
			Print(clip);
		}

		public void PlayOneShot(AudioClip oneShot) => Print(oneShot);
		public void Stop() => playing = false;
		public void Pause() => playing = false;

		void Print(AudioClip c)
		{
			if (c != null && !mute) Console.WriteLine("[audio] " + c.name);
		}
	}

	public class AudioListener : Behaviour { }
}
