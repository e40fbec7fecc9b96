// Stand-in for UnityEngine.Object: Unity null, destroy, Instantiate (deep copy with reference remap), find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string objName = "";

		public string name
		{
			get { return this is Component c ? c.gameObject.name : objName; }
			set { if (this is Component c) c.gameObject.name = value; else objName = value; }
		}

		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return (other == null || other is Object) && this == (Object)other; }
		public override int GetHashCode() { return id; }

		public static void Destroy(Object obj, float t = 0f) { if (!IsNull(obj)) Host.destroys.Add((obj, Time.now + t)); }
		public static void DestroyObject(Object obj, float t = 0f) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.kept = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Host.objects)
			{
				if (go.destroyed || go.template || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.comps) if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			var result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, true, position, rotation);
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, false, default, default); }

		static Object Clone(Object original, bool posed, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// A plain memberwise copy, so list, array and class fields stay shared with the
				// original, whereas Unity's Instantiate deep-copies the serialized data of an
				// object that is not a GameObject or component.
				var copy = (Object)original.MemberwiseClone();
				copy.id = ++nextId;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var made = new List<(Component from, Component to)>();
			GameObject root = CloneTree(src, null, map, made);
			root.name = src.name + "(Clone)";
			Transform rt = root.transform;
			rt.localPosition = posed ? position : src.transform.position;
			rt.localRotation = posed ? rotation : src.transform.rotation;
			foreach (var (from, c) in made)
			{
				if (c is Behaviour b) b.isEnabled = ((Behaviour)from).isEnabled;
				bool game = Host.IsGameScript(c.GetType());
				foreach (FieldInfo f in Host.Fields(c.GetType()))
					if (!game || Host.Serialized(f)) f.SetValue(c, CopyValue(f.GetValue(from), map));
			}
			Host.Adopt(made.Select(p => p.to).ToList(), true);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> made)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelfFlag = src.activeSelf };
			map[src] = go;
			Transform t = go.transform, st = src.transform;
			map[st] = t;
			if (parent != null) t.Attach(parent);
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			foreach (Component c in src.comps)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = go.Attach(c.GetType());
				map[c] = n;
				made.Add((c, n));
			}
			foreach (Transform child in st.children.ToArray())
				if (!child.destroyed) CloneTree(child.gameObject, t, map, made);
			return go;
		}

		// Unity's serializer: Object references are remapped into the clone, containers and serializable classes deep-copied.
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(CopyValue(e, map));
				return n;
			}
			if (v is IDictionary d)
			{
				var n = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in d) n[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
				return n;
			}
			if (Host.CustomSerializable(t))
			{
				object n = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in Host.Fields(t))
					if (Host.Serialized(f)) f.SetValue(n, CopyValue(f.GetValue(v), map));
				return n;
			}
			return v;
		}
	}
}
