// Stands in for part of the Unity engine: its physics API (rigidbodies, colliders, ray casts, contacts).
// Nothing is simulated: forces change velocities plainly, ray casts and overlaps test collider bounds, and
// the host reports contacts with Host.Collide / Host.Trigger.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionX = 2, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
			}
		}

		// No torque from the offset: the force only pushes the body.
		public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForce(force);

		public void AddTorque(Vector3 torque)
		{
			if (!isKinematic) angularVelocity += torque / mass * Time.fixedDeltaTime;
		}

		// Unity's falloff: full force at the centre, none at the radius; upwardsModifier lowers the centre.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 pos = transform.position;
			float dist = Vector3.Distance(pos, explosionPosition);
			if (explosionRadius > 0 && dist > explosionRadius) return;
			float f = explosionRadius > 0 ? explosionForce * (1 - dist / explosionRadius) : explosionForce;
			Vector3 dir = (pos - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
			AddForce(dir * f);
		}

		public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
	}

	public class PhysicMaterial : Object { }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// The world axis-aligned box around the transformed corners.
		public override Bounds bounds
		{
			get
			{
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				for (int i = 0; i < 8; i++)
				{
					Vector3 c = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
					Vector3 w = transform.TransformPoint(c);
					min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
					max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), new Vector3(2 * r, 2 * r, 2 * r));
			}
		}
	}

	public class ControllerColliderHit { }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider != null ? collider.transform : null;
		public Rigidbody rigidbody => collider != null ? Physics.AttachedRigidbody(collider.gameObject) : null;
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
		public Rigidbody rigidbody;
		public Collider collider;
		// As Unity: the body's object when the other side has a rigidbody, else the collider's.
		public GameObject gameObject;
		public Transform transform => gameObject != null ? gameObject.transform : null;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		const int DefaultMask = ~(1 << 2); // every layer but Ignore Raycast

		public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Raycast(ray, out _, maxDistance, layerMask);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity, DefaultMask);

		// Nearest collider bounds the ray enters (a ray starting inside a collider does not hit it, as in Unity).
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in Live(layerMask))
			{
				Bounds b = c.bounds;
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = Get(ray.origin, i), d = Get(ray.direction, i), lo = Get(b.min, i), hi = Get(b.max, i);
					if (Math.Abs(d) < 1e-8f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					if (t1 > t2) (t1, t2) = (t2, t1);
					if (t1 > tmin) { tmin = t1; axis = i; }
					if (t2 < tmax) tmax = t2;
					miss = tmin > tmax;
				}
				if (miss || axis < 0 || tmin < 0 || tmin > best) continue;
				best = tmin;
				found = true;
				Vector3 n = Vector3.zero;
				float s = Get(ray.direction, axis) > 0 ? -1 : 1;
				if (axis == 0) n.x = s; else if (axis == 1) n.y = s; else n.z = s;
				hitInfo = new RaycastHit { point = ray.GetPoint(tmin), normal = n, distance = tmin, collider = c };
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			var hits = new List<Collider>();
			foreach (Collider c in Live(DefaultMask))
			{
				Bounds b = c.bounds;
				Vector3 min = b.min, max = b.max;
				Vector3 p = new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
				if ((p - position).sqrMagnitude <= radius * radius) hits.Add(c);
			}
			return hits.ToArray();
		}

		static float Get(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

		static IEnumerable<Collider> Live(int layerMask)
		{
			foreach (Collider c in (Collider[])Object.FindObjectsOfType(typeof(Collider)))
				if (c && c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
		}

		// The Rigidbody on the object or its nearest parent.
		internal static Rigidbody AttachedRigidbody(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				Rigidbody rb = t.GetComponent<Rigidbody>();
				if (rb) return rb;
			}
			return null;
		}
	}

	public static partial class Host
	{
		// A contact between a and b: OnCollisionEnter(Collision) on both sides (and on each side's rigidbody
		// object when the rigidbody sits on a parent, as Unity sends to both). None when either side takes none.
		public static bool Collide(GameObject a, GameObject b, float speed)
		{
			if (!Takes(a) || !Takes(b)) return false;
			Collision ca = Contact(b, a, speed), cb = Contact(a, b, speed);
			Send(a, "OnCollisionEnter", ca);
			Send(b, "OnCollisionEnter", cb);
			return true;
		}

		// As in Unity, a disabled collider, or an inactive object, takes no contact.
		static bool Takes(GameObject go)
		{
			Collider c = go.GetComponent<Collider>();
			return go.activeInHierarchy && (c == null || c.enabled);
		}

		// b's collider enters a's trigger and the reverse: OnTriggerEnter then OnTriggerStay(Collider).
		public static bool Trigger(GameObject a, GameObject b)
		{
			if (!Takes(a) || !Takes(b)) return false;
			Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
			Send(a, "OnTriggerEnter", cb);
			Send(b, "OnTriggerEnter", ca);
			Send(a, "OnTriggerStay", cb);
			Send(b, "OnTriggerStay", ca);
			return true;
		}

		// The Collision that `self` receives about `other`.
		static Collision Contact(GameObject other, GameObject self, float speed)
		{
			Rigidbody rb = Physics.AttachedRigidbody(other);
			Vector3 dir = (self.transform.position - other.transform.position).normalized;
			if (dir == Vector3.zero) dir = Vector3.forward;
			return new Collision
			{
				rigidbody = rb,
				collider = other.GetComponent<Collider>(),
				gameObject = rb ? rb.gameObject : other,
				relativeVelocity = dir * speed,
			};
		}

		static void Send(GameObject go, string message, object arg)
		{
			if (!go) return;
			Rigidbody rb = Physics.AttachedRigidbody(go);
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (rb && rb.gameObject != go && rb.gameObject) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
