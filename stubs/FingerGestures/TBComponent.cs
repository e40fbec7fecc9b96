// Stand-in for FingerGestures' toolbox base (a touch gesture asset for Unity): TBComponent and its Message.
using System;
using UnityEngine;

public class TBComponent : MonoBehaviour
{
	public delegate void EventHandler<T>(T sender) where T : TBComponent;

	public int FingerIndex { get; set; }
	public Vector2 FingerPos { get; set; }

	// Sends the message's method to this object.
	protected bool Send(Message msg)
	{
		gameObject.SendMessage(msg.methodName, SendMessageOptions.DontRequireReceiver);
		return true;
	}
}

[Serializable]
public class Message
{
	public string methodName;

	public Message(string methodName)
	{
		this.methodName = methodName;
	}
}
