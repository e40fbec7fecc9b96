// Stand-in for NGUI's tweens (a UI asset for Unity): UITweener and TweenPosition/TweenRotation/TweenScale.
// enabled = playing; at the end the tween disables itself, then sends callWhenFinished to eventReceiver.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	float mDirection = 1f;

	protected abstract void Sample(float factor);

	void Update()
	{
		mFactor += mDirection * Time.deltaTime / (duration > 0f ? duration : 0.001f);
		if (mDirection > 0f ? mFactor < 1f : mFactor > 0f)
		{
			Sample(mFactor);
			return;
		}
		mFactor = Math.Clamp(mFactor, 0f, 1f);
		Sample(mFactor);
		// Disabled before the callback, so a callback that restarts the tween keeps it playing.
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	// Back to the start of the current direction, sampled at once.
	public void Reset()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	// Plays backwards from where it is (forwards when at the start).
	public void Toggle()
	{
		mDirection = mFactor > 0f ? -mDirection : 1f;
		enabled = true;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float f)
	{
		transform.localPosition = from * (1f - f) + to * f;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float f)
	{
		Quaternion a = Quaternion.Euler(from), b = Quaternion.Euler(to);
		System.Numerics.Quaternion q = System.Numerics.Quaternion.Slerp(new System.Numerics.Quaternion(a.x, a.y, a.z, a.w), new System.Numerics.Quaternion(b.x, b.y, b.z, b.w), f);
		transform.localRotation = new Quaternion(q.X, q.Y, q.Z, q.W);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float f)
	{
		transform.localScale = from * (1f - f) + to * f;
	}
}
