// Stands in for part of the Unity engine: legacy Animation. Clips move nothing; a played clip counts as
// playing for its length in scaled time (Time.time).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1 }
	public enum AnimationBlendMode { Blend = 0 }

	public class AnimationClip : Object
	{
		public float length { get; set; } // settable so the host can give clips a length
	}

	[System.Serializable] // so clones of an Animation get their own states
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float normalizedTime;
		public float weight;
		public AnimationBlendMode blendMode;
		public WrapMode wrapMode;
		internal float startedAt;
		public float length => clip != null ? clip.length : 0f;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] => states.Find(s => s.name == name);

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip });
		}

		// Plays the default clip.
		public bool Play()
		{
			if (clip == null) return false;
			if (states.Find(s => s.clip == clip) is not AnimationState st) states.Add(st = new AnimationState { name = clip.name, clip = clip });
			return Play(st.name);
		}

		public bool Play(string name)
		{
			AnimationState st = this[name];
			if (st == null) return false;
			foreach (AnimationState s in states) s.enabled = false;
			st.enabled = true;
			st.normalizedTime = 0;
			st.startedAt = Time.time;
			return true;
		}

		public void Stop() { foreach (AnimationState s in states) s.enabled = false; }

		public bool isPlaying => states.Exists(Running);
		static bool Running(AnimationState s) => s.enabled && Time.time - s.startedAt < s.length;
	}
}
