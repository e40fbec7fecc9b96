// Stand-in for UnityEngine.GameObject: components, activation, tags, find, messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool activeSelfFlag = true, isPrefab, kept;
		internal bool template { get { return transform.root.gameObject.isPrefab; } }
		/// <summary>
		/// This is a plain field that accepts any string, whereas Unity's tag setter throws for a
		/// tag that is not defined.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept here, while Unity reports an error for a layer outside 0 to 31.
		/// </summary>
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			Attach(typeof(Transform));
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)comps[0]; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get { for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.activeSelfFlag) return false; return true; }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			var subtree = transform.Subtree().SelectMany(t => t.gameObject.comps.OfType<MonoBehaviour>()).ToList();
			var wasOn = subtree.Where(m => m.Running).ToList();
			activeSelfFlag = value;
			foreach (MonoBehaviour m in subtree)
			{
				if (m.destroyed || template) continue;
				if (value && m.gameObject.activeInHierarchy)
				{
					if (!m.awoken) { if (!Host.building) Host.Wake(m); }
					else if (m.isEnabled && !wasOn.Contains(m)) Host.Call(m, "OnEnable");
				}
				else if (!value)
				{
					if (wasOn.Contains(m)) Host.Call(m, "OnDisable");
					Host.StopCoroutines(c => c.owner == (object)m);
				}
			}
		}

		internal Component Attach(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			if (c is MonoBehaviour m) Host.behaviours.Add(m);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = Attach(componentType);
			Host.Adopt(new List<Component> { c }, false);
			return c;
		}

		public T GetComponent<T>() { return comps.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return comps.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return comps.FirstOrDefault(c => c.GetType().Name == type); }
		public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>()
		{
			foreach (Transform t in transform.Subtree())
				if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T c) return c;
			return default;
		}

		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/', 2);
			foreach (GameObject go in Host.objects)
			{
				if (go.destroyed || go.template || go.name != parts[0] || (name.StartsWith("/") && go.transform.parent != null)) continue;
				GameObject found = parts.Length == 1 ? go : go.transform.Find(parts[1])?.gameObject;
				if (found != null && found.activeInHierarchy) return found;
			}
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that no object carries gives an empty array here, but Unity throws when the
			// tag is not defined in the project.
			return Host.objects.Where(go => !go.destroyed && !go.template && go.tag == tag && go.activeInHierarchy).ToArray();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Host.Send(new[] { this }, methodName, value, options);
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			var chain = new List<GameObject>();
			for (Transform t = transform; t != null; t = t.parent) chain.Add(t.gameObject);
			Host.Send(chain, methodName, null, options);
		}
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Host.Send(transform.Subtree().Select(t => t.gameObject), methodName, parameter, options);
		}
	}
}
