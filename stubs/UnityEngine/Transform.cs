// Stand-in for UnityEngine.Transform: local pose kept per object, world pose computed through the parents.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Quaternion localRot = Quaternion.identity;
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Quaternion localRotation
		{
			get { return localRot; }
			set
			{
				float n = Mathf.Sqrt(value.x * value.x + value.y * value.y + value.z * value.z + value.w * value.w);
				localRot = n < 1e-6f ? Quaternion.identity : new Quaternion(value.x / n, value.y / n, value.z / n, value.w / n);
			}
		}

		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				Attach(value);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}
		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		// Re-parents without touching the local pose; a detached object stays in its old root's scene (kept or not).
		internal void Attach(Transform p)
		{
			if (p == null && parentT != null) gameObject.kept = root.gameObject.kept;
			parentT?.children.RemoveAll(c => ReferenceEquals(c, this));
			parentT = p;
			p?.children.Add(this);
		}

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = parentT == null ? Vector3.one : parentT.lossyScale;
				return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
			}
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 l = localPosition + localRot * new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			return parentT == null ? l : parentT.TransformPoint(l);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(localRot) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - localPosition);
			return new Vector3(Div(l.x, localScale.x), Div(l.y, localScale.y), Div(l.z, localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Translate(Vector3 translation) { position += TransformDirection(translation); }
		public void Rotate(Vector3 eulers) { localRotation = localRot * Quaternion.Euler(eulers); }
		public void Rotate(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle, TransformDirection(axis)) * rotation; }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		// Unity's obsolete form: angle in radians, about a world axis through the object's own position.
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle * 57.29578f, axis) * rotation; }
		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position, Vector3.up); }

		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		/// <summary>
		/// An index out of range throws the List's ArgumentOutOfRangeException here, unlike Unity,
		/// which throws a UnityException for a child out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }
		public Transform FindChild(string name) { return Find(name); }
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
				if ((t = t.children.FirstOrDefault(c => c.gameObject.name == part)) == null) return null;
			return t;
		}
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		// This transform and all below it, depth first.
		internal IEnumerable<Transform> Subtree()
		{
			yield return this;
			foreach (Transform c in children.ToList())
				foreach (Transform t in c.Subtree()) yield return t;
		}
	}
}
