// Stand-in for Unity (UnityEngine): rigid bodies, colliders and the messages that their overlaps send,
// written for this project. Bodies move on flat water: they never sink below the height they started at.
// A blank placeholder (a prefab whose model is missing art) asked for its box collider gets a placeholder
// box, and so does a body on a placeholder that has no collider at its first step, so that it still touches
// what it meets; a body keeps one placeholder box. A placeholder without a body whose script listens for
// trigger messages gets a placeholder trigger box when the script starts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2; }
		public Vector3 size { get { return extents * 2; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Intersects(Bounds b)
		{
			return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r) return r;
				}
				return null;
			}
		}
		// The world box around the collider.
		public Bounds bounds { get { return WorldBox(LocalCenter, LocalSize); } }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		protected Bounds WorldBox(Vector3 c, Vector3 size)
		{
			Vector3 half = Vector3.Scale(size, transform.lossyScale) / 2;
			Quaternion r = transform.rotation;
			Vector3 ax = r * new Vector3(half.x, 0, 0), ay = r * new Vector3(0, half.y, 0), az = r * new Vector3(0, 0, half.z);
			Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			return new Bounds(transform.TransformPoint(c), e * 2);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }
	}

	public class MeshCollider : Collider { }

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public float mass = 1, drag;
		public bool useGravity = true;
		internal Vector3 force;
		internal Quaternion? nextRotation;
		internal float? waterLevel;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: force += f / mass; break;
				case ForceMode.Acceleration: force += f; break;
				case ForceMode.Impulse: velocity += f / mass; break;
				case ForceMode.VelocityChange: velocity += f; break;
			}
		}
		public void MoveRotation(Quaternion rot) { nextRotation = rot; }

		// One fixed step: forces, gravity and drag change the velocity, which moves the body; it floats
		// at the height where it first moved.
		internal static readonly Vector3 PlaceholderSize = new Vector3(2, 1, 4);

		internal void Step(float dt)
		{
			if (waterLevel == null)
			{
				waterLevel = transform.position.y;
				if (gameObject.placeholder && gameObject.GetComponentsInChildren<Collider>().Length == 0)
					Physics.PlaceholderBox(gameObject);
			}
			if (nextRotation.HasValue) { transform.rotation = nextRotation.Value; nextRotation = null; }
			velocity += force * dt;
			if (useGravity) velocity += Physics.gravity * dt;
			force = Vector3.zero;
			velocity = velocity * Mathf.Clamp01(1 - drag * dt);
			Vector3 p = transform.position + velocity * dt;
			if (p.y < waterLevel.Value)
			{
				p.y = waterLevel.Value;
				if (velocity.y < 0) velocity.y = 0;
			}
			transform.position = p;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly List<Collider> colliders = new List<Collider>();
		static readonly HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		internal static void Add(Collider c) { colliders.Add(c); }
		internal static void Remove(Collider c) { colliders.Remove(c); }
		internal static void Reset() { colliders.Clear(); touching.Clear(); }

		internal static void Started(MonoBehaviour m)
		{
			GameObject go = m.gameObject;
			if (!go.placeholder || go.components.Any(c => c is Collider || c is Rigidbody)) return;
			if (Engine.Has(m, "OnTriggerEnter", 1) || Engine.Has(m, "OnTriggerStay", 1)) PlaceholderBox(go, true);
		}

		// A box of the placeholder size on a placeholder, made once per body: an earlier box of the same
		// body on another of its objects moves here.
		internal static BoxCollider PlaceholderBox(GameObject go, bool trigger = false)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = Rigidbody.PlaceholderSize;
			box.isTrigger = trigger;
			Rigidbody body = box.attachedRigidbody;
			if (body && !trigger)
				foreach (BoxCollider other in body.gameObject.GetComponentsInChildren<BoxCollider>(true))
					if (other != box && other.gameObject.placeholder && other.size == Rigidbody.PlaceholderSize)
						Engine.DestroyNow(other);
			return box;
		}

		static bool Live(Collider c) { return c && c.enabled && c.gameObject.activeInHierarchy && !c.gameObject.isAsset; }

		// Moves every body, then sends Enter and Exit messages for the pairs whose bounds began or ended
		// overlapping; at least one of a pair has a rigid body.
		internal static void Step(float dt)
		{
			foreach (Rigidbody r in Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
				r.Step(dt);
			List<Collider> live = colliders.Where(Live).ToList();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((!ra && !rb) || (ra && ra == rb)) continue;
					if (a.bounds.Intersects(b.bounds)) now.Add(Tuple.Create(a, b));
				}
			foreach (Tuple<Collider, Collider> p in now.Where(p => !touching.Contains(p)).ToList()) Fire(p, "Enter");
			foreach (Tuple<Collider, Collider> p in touching.Where(p => !now.Contains(p)).ToList()) Fire(p, "Exit");
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Fire(Tuple<Collider, Collider> p, string phase)
		{
			Collider a = p.Item1, b = p.Item2;
			if (!a || !b) return;
			if (a.isTrigger || b.isTrigger)
			{
				Tell(a, "OnTrigger" + phase, b);
				Tell(b, "OnTrigger" + phase, a);
				return;
			}
			Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
			// Each side sees the other's velocity relative to its own, and a normal from the other toward itself.
			Vector3 rel = (rb ? rb.velocity : Vector3.zero) - (ra ? ra.velocity : Vector3.zero);
			Vector3 point = (a.bounds.center + b.bounds.center) / 2;
			Tell(a, "OnCollision" + phase, new Collision { collider = b, relativeVelocity = rel, contacts = new[] { new ContactPoint { point = point, normal = (a.bounds.center - b.bounds.center).normalized } } });
			Tell(b, "OnCollision" + phase, new Collision { collider = a, relativeVelocity = -rel, contacts = new[] { new ContactPoint { point = point, normal = (b.bounds.center - a.bounds.center).normalized } } });
		}

		// To the collider's object, and to its body's object when that is another.
		static void Tell(Collider c, string message, object arg)
		{
			Engine.Notify(c.gameObject, message, arg);
			Rigidbody r = c.attachedRigidbody;
			if (r && r.gameObject != c.gameObject) Engine.Notify(r.gameObject, message, arg);
		}
	}
}
