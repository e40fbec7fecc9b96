/*
 * Drives TBTap, TBLongPress, MoveToFinger and EQEQAnimationManager inside the test process through
 * Host, which injects touches and advances frames and time. Each test calls Host.Reset before it
 * builds its objects. The gesture tests add a component to the box that Scene returns and press
 * finger 0 through Press. They then check the order of what the Recorder logged, where the mover
 * stands, or how far the animation state has run.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Gestures: the toolbox components, MoveToFinger and EQEQAnimationManager, driven in-process.
public class GestureTests
{
	/// <summary>
	/// Holds the C# events and the same-named messages in one ordered list, so a test can check
	/// that a component's event comes before its message on the same object.
	/// </summary>
	public class Recorder : MonoBehaviour
	{
		public List<string> log = new List<string>();
		void OnTap() { log.Add("OnTap message"); }
		void OnLongPress() { log.Add("OnLongPress message"); }
	}

	/// <summary>
	/// Centre is the screen point the tests expect to land on the box at the origin. Corner is
	/// expected to miss it, so presses there must have no effect.
	/// </summary>
	static readonly Vector2 Centre = new Vector2(640, 360), Corner = new Vector2(10, 10);

	// A main camera at z = -10 looking along z, and a unit box at the origin with a recorder.
	static Recorder Scene()
	{
		Host.Reset();
		// The MainCamera tag is what lets Camera.main find this camera. Ten units back along z
		// puts the box at the origin in front of it.
		new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
		GameObject box = new GameObject("Box");
		// The collider is what a press on the screen has to reach for the components on this
		// object to react.
		box.AddComponent<BoxCollider>();
		return box.AddComponent<Recorder>();
	}

	// Finger 0 down at p, held for some seconds, then lifted.
	static void Press(Vector2 p, float seconds)
	{
		// Began and Ended each get their own Host.Frame, so the two phases reach the components in
		// separate frames, with the hold time run in between.
		Host.Touch(0, p, TouchPhase.Began);
		Host.Frame();
		Host.Run(seconds);
		Host.Touch(0, p, TouchPhase.Ended);
		Host.Frame();
	}

	[Fact]
	public void ATapOnATBTapObjectRaisesItsEventThenItsMessage()
	{
		Recorder rec = Scene();
		TBTap tap = rec.gameObject.AddComponent<TBTap>();
		tap.OnTap += t => rec.log.Add("OnTap event " + t.FingerIndex + " " + t.FingerPos);
		// A press on Corner misses the box, so neither the event nor the message may be logged.
		Press(Corner, 0);
		Assert.Empty(rec.log);
		Press(Centre, 0.1f);
		// The event entry comes first and carries finger 0 and the pressed pixel. The message
		// follows it.
		Assert.Equal(new[] { "OnTap event 0 (640.0, 360.0)", "OnTap message" }, rec.log);
	}

	[Fact]
	public void ALongPressOnATBLongPressObjectRaisesItsEventThenItsMessageOnce()
	{
		Recorder rec = Scene();
		TBLongPress press = rec.gameObject.AddComponent<TBLongPress>();
		press.OnLongPress += p => rec.log.Add("OnLongPress event " + p.FingerIndex + " " + p.FingerPos);
		Press(Centre, 0.1f);
		// A 0.1 s press on the box is too short and a 1.5 s press off it misses, so both must stay
		// silent.
		Press(Corner, 1.5f);
		Assert.Empty(rec.log);
		Press(Centre, 2f);
		// Only one event and one message are expected, although the finger stays down for the full
		// 2 s.
		Assert.Equal(new[] { "OnLongPress event 0 (640.0, 360.0)", "OnLongPress message" }, rec.log);
	}

	[Fact]
	public void MoveToFingerFollowsAFingerPressOnItsPlaneUntilDisabled()
	{
		Scene();
		MoveToFinger mover = new GameObject("Mover").AddComponent<MoveToFinger>();
		// The mover starts on the plane z = 5, and the test expects it to stay on that plane.
		mover.transform.position = new Vector3(0, 0, 5);
		Press(new Vector2(960, 540), 0);
		Assert.Equal(5f, mover.transform.position.z, 4);
		// Projecting the moved object back through the main camera must give the pressed pixel
		// (960, 540), once rounded. In other words, it sits where the ray through that pixel meets
		// its plane.
		Vector3 screen = Camera.main.WorldToScreenPoint(mover.transform.position);
		Assert.Equal((960.0, 540.0), (System.Math.Round(screen.x), System.Math.Round(screen.y)));
		// Once disabled, the mover must ignore the next press and keep its position.
		mover.enabled = false;
		Vector3 kept = mover.transform.position;
		Press(Centre, 0);
		Assert.Equal(kept, mover.transform.position);
	}

	[Fact]
	public void PlayAnimationDrivesTheClipInRealTimeToItsEnd()
	{
		Host.Reset();
		GameObject go = new GameObject("Animated");
		go.AddComponent<Animation>().AddClip(new AnimationClip { length = 0.5f }, "Start");
		EQEQAnimationManager manager = go.AddComponent<EQEQAnimationManager>();
		// One frame runs before timeScale is set to 0, so the manager has started. With scaled
		// time frozen, the clip can only advance through real time.
		Host.Frame();
		Time.timeScale = 0f;
		manager.PlayAnimation("Start");
		AnimationState state = go.GetComponent<Animation>()["Start"];
		Host.Run(0.25f);
		// 0.25 s of real time on a 0.5 s clip gives a normalizedTime of 0.5.
		Assert.Equal(0.5f, state.normalizedTime, 3);
		Assert.True(state.enabled && manager.isPlaying);
		// Another 0.3 s takes the clip past its 0.5 s end. The state is then disabled and the
		// manager no longer reports that it is playing.
		Host.Run(0.3f);
		Assert.False(state.enabled || manager.isPlaying);
	}
}
