// Stand-in for FingerGestures (a touch gesture asset for Unity): per-finger down / tap / drag events
// raised from the engine's touches (Input.touches only), with the default recognizers' settings; as its
// toolbox does, a tap or a long press also reaches the TBTap / TBLongPress of the object under the finger.
using System.Collections.Generic;
using UnityEngine;

public static class FingerGestures
{
	public delegate void FingerEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerDragEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 startPosOrDelta);

	public static event FingerEventHandler OnFingerDown;
	public static event FingerEventHandler OnFingerTap;
	public static event FingerDragEventHandler OnFingerDragBegin;	// (index, pos, startPos)
	public static event FingerDragEventHandler OnFingerDragMove;	// (index, pos, delta)
	public static event FingerEventHandler OnFingerDragEnd;

	public class DefaultRecognizers
	{
		public TapGestureRecognizer Tap = new TapGestureRecognizer();
		public DragGestureRecognizer Drag = new DragGestureRecognizer();
	}

	public static readonly DefaultRecognizers Defaults = new DefaultRecognizers();

	class Finger
	{
		public Vector2 start, last;
		public float startTime;
		public bool tap = true, dragging, longPressed;	// tap: still within the tap's move tolerance
	}

	static readonly Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();

	// Seconds a still finger must be held for a long press (FingerGestures' LongPress default is 1 s).
	const float LongPressDuration = 1f;

	static FingerGestures()
	{
		Host.InputUpdated += OnInput;
	}

	static void OnInput()
	{
		foreach (Touch t in Input.touches)
		{
			Vector2 pos = t.position;
			if (t.phase == TouchPhase.Began)
			{
				fingers[t.fingerId] = new Finger { start = pos, last = pos, startTime = Time.realtimeSinceStartup };
				OnFingerDown?.Invoke(t.fingerId, pos);
				continue;
			}
			Finger f;
			if (!fingers.TryGetValue(t.fingerId, out f)) continue;
			// Every later phase moves the finger first (an Ended touch may carry the last move).
			float moved = Vector2.Distance(pos, f.start);
			if (moved > Defaults.Tap.MoveTolerance) f.tap = false;
			if (!f.dragging && moved > Defaults.Drag.MoveTolerance)
			{
				f.dragging = true;
				OnFingerDragBegin?.Invoke(t.fingerId, pos, f.start);
			}
			if (f.dragging && pos != f.last) OnFingerDragMove?.Invoke(t.fingerId, pos, pos - f.last);
			f.last = pos;
			if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled) continue;
			fingers.Remove(t.fingerId);
			if (f.dragging) OnFingerDragEnd?.Invoke(t.fingerId, pos);
			else if (f.tap && t.phase == TouchPhase.Ended && (Defaults.Tap.MaxDuration <= 0f || Time.realtimeSinceStartup - f.startTime <= Defaults.Tap.MaxDuration))
			{
				OnFingerTap?.Invoke(t.fingerId, pos);
				// Only SingleTap: nothing here recognizes double taps, so a DoubleTap TBTap is never raised.
				TBTap tb = Pick<TBTap>(pos);
				if (tb != null && tb.tapMode == TBTap.TapMode.SingleTap) tb.RaiseTap(t.fingerId, pos);
			}
		}
		// Held fingers are checked every frame, touch or not; a long press fires once while still held.
		foreach (KeyValuePair<int, Finger> kv in fingers)
		{
			Finger f = kv.Value;
			if (!f.tap || f.longPressed || Time.realtimeSinceStartup - f.startTime + 1e-4f < LongPressDuration) continue;	// 1e-4: float clock
			f.longPressed = true;
			Pick<TBLongPress>(f.last)?.RaiseLongPress(kv.Key, f.last);
		}
	}

	// The toolbox's pick: the collider hit by a ray from the main camera through the screen point.
	static T Pick<T>(Vector2 pos) where T : Component
	{
		Camera cam = Camera.main;
		RaycastHit hit;
		return cam != null && Physics.Raycast(cam.ScreenPointToRay(pos), out hit) ? hit.collider.GetComponent<T>() : null;
	}
}

public class GestureRecognizer
{
	public enum GestureResetMode { COMPLETELY }

	public int RequiredFingerCount = 1;
	public GestureResetMode ResetMode;
}

public class TapGestureRecognizer : GestureRecognizer
{
	public float MoveTolerance = 5f;	// pixels
	public float MaxDuration = 0.5f;	// seconds; 0 = no limit
}

public class DragGestureRecognizer : GestureRecognizer
{
	public float MoveTolerance = 5f;	// pixels
}
