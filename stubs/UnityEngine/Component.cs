// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour and Coroutine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		/// <summary>
		/// The setter passes any string through to the object's tag field, while Unity throws for a
		/// tag that is not defined in the project's tag list.
		/// </summary>
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			go.SendMessage(methodName, value, options);
		}
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, null, options); }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				var m = this as MonoBehaviour;
				bool was = m != null && m.Running;
				isEnabled = value;
				if (m == null || !m.awoken || m.destroyed || go.template || !go.activeInHierarchy) return;
				if (value) Host.Call(m, "OnEnable"); else if (was) Host.Call(m, "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal bool Running { get { return awoken && isEnabled && !destroyed && !go.template && go.activeInHierarchy; } }

		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this };
			c.stack.Push(routine);
			Host.coroutines.Add(c);
			Host.Step(c);
			return c;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;      // what the routine waits for; null = the next frame
		internal int frame;        // frame when it last ran
		internal double until;     // WaitForSeconds end (scaled time)
		internal bool done;
	}
}
