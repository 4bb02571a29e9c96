// Part of the plain stand-in for the Unity engine, which is not rebuilt here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// Queries and contacts on axis-aligned collider boxes. Raycasts, sweeps and OverlapSphere hit
	// triggers too, as Unity 4 does by default. Nothing moves by physics.
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		// Solid pairs whose gap is at most this count as touching, like Unity's default contact
		// offset: the scripts stop their bodies 0.005 short of a surface and still expect contact.
		const float ContactOffset = 0.01f;
		// Trigger pairs must overlap; this only absorbs float noise.
		const float TriggerTolerance = 1e-5f;
		// A sweep reports a collider the body touches within this, at distance 0, but not one the
		// body already overlaps by more.
		const float SweepTolerance = 1e-5f;

		static readonly HashSet<Pair> ignored = new HashSet<Pair>();
		static readonly List<Contact> contacts = new List<Contact>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			RaycastHit[] hits = RaycastAll(origin, direction, distance, DefaultRaycastLayers);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		// Nearest first (Unity leaves the order open). A ray starting inside a box does not hit it.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			if (direction.sqrMagnitude == 0f) return new RaycastHit[0];
			Vector3 dir = direction.normalized;
			var hits = new List<RaycastHit>();
			foreach (Collider c in ActiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				RaycastHit hit;
				if (!RayBox(origin, dir, distance, c.WorldBox(), out hit)) continue;
				hit.m_Collider = c;
				hits.Add(hit);
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		// The colliders whose box comes within radius of position.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return ActiveColliders()
				.Where(c => (layerMask & (1 << c.gameObject.layer)) != 0)
				.Where(c => (ClosestPoint(c.WorldBox(), position) - position).sqrMagnitude <= radius * radius)
				.ToArray();
		}

		// The pair neither collides, touches, nor sees the other in a sweep. Not kept after Reset.
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (!collider1 || !collider2) return;
			if (ignore) ignored.Add(new Pair(collider1, collider2));
			else ignored.Remove(new Pair(collider1, collider2));
		}

		internal static bool Ignored(Collider a, Collider b) { return ignored.Count > 0 && ignored.Contains(new Pair(a, b)); }

		// Enabled colliders on active objects in the scene.
		internal static Collider[] ActiveColliders() { return Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray(); }

		internal static Vector3 ClosestPoint(Bounds box, Vector3 p)
		{
			Vector3 min = box.min, max = box.max;
			return new Vector3(Math.Min(Math.Max(p.x, min.x), max.x), Math.Min(Math.Max(p.y, min.y), max.y), Math.Min(Math.Max(p.z, min.z), max.z));
		}

		// Slab test. Touching the box from outside counts; starting inside does not.
		static bool RayBox(Vector3 origin, Vector3 dir, float maxDistance, Bounds box, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 min = box.min, max = box.max;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (dir[i] == 0f)
				{
					if (origin[i] < min[i] || origin[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > enter) { enter = t1; axis = i; }
				if (t2 < exit) exit = t2;
			}
			if (axis < 0 || enter < 0f || enter > exit || enter > maxDistance) return false;
			Vector3 point = origin + dir * enter;
			point[axis] = dir[axis] > 0f ? min[axis] : max[axis];
			hit.m_Point = point;
			hit.m_Distance = enter;
			return true;
		}

		// How far box can move along dir (normalized) before touching target, up to maxDistance.
		// Sideways the boxes must truly overlap: a box only grazing a face is not hit.
		internal static bool SweepBox(Bounds box, Bounds target, Vector3 dir, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 min = box.min, max = box.max, tmin = target.min, tmax = target.max;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (dir[i] == 0f)
				{
					if (max[i] <= tmin[i] + SweepTolerance || min[i] >= tmax[i] - SweepTolerance) return false;
					continue;
				}
				float t1 = (tmin[i] - max[i]) / dir[i], t2 = (tmax[i] - min[i]) / dir[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > enter) { enter = t1; axis = i; }
				if (t2 < exit) exit = t2;
			}
			if (axis < 0 || enter >= exit || enter < -SweepTolerance || enter > maxDistance) return false;
			float distance = Math.Max(enter, 0f);
			Vector3 offset = dir * distance;
			Vector3 point = Vector3.zero;
			for (int i = 0; i < 3; i++)
				point[i] = (Math.Max(min[i] + offset[i], tmin[i]) + Math.Min(max[i] + offset[i], tmax[i])) / 2f;
			point[axis] = dir[axis] > 0f ? tmin[axis] : tmax[axis];
			hit.m_Point = point;
			hit.m_Distance = distance;
			return true;
		}

		// One physics step of contact messages; the engine calls it after each FixedUpdate.
		// A pair reports when at least one side has a Rigidbody (kinematic or not), the two are not
		// on the same body, and they are not ignored. Trigger pairs get OnTrigger*, others
		// OnCollision*: Enter on the first step they touch, Stay on each later step, Exit on the
		// step they part. As documented for Unity, disabling, deactivating or destroying one side
		// sends no Exit; the contact is just forgotten. Each message goes to the collider's object
		// and, if different, to the object of its Rigidbody.
		internal static void Simulate()
		{
			Collider[] all = ActiveColliders();
			Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
			Bounds[] boxes = all.Select(c => c.WorldBox()).ToArray();

			var now = new List<Contact>();
			for (int i = 0; i < all.Length; i++)
			{
				for (int j = i + 1; j < all.Length; j++)
				{
					if (!bodies[i] && !bodies[j]) continue;
					if (bodies[i] && bodies[i] == bodies[j]) continue;
					if (Ignored(all[i], all[j])) continue;
					bool trigger = all[i].isTrigger || all[j].isTrigger;
					if (!Touching(boxes[i], boxes[j], trigger ? -TriggerTolerance : ContactOffset)) continue;
					now.Add(new Contact(all[i], all[j], trigger, boxes[i], boxes[j]));
				}
			}

			var current = new HashSet<Contact>(now);
			var before = new HashSet<Contact>(contacts);
			var live = new HashSet<Collider>(all, ReferenceEqualityComparer.Instance);
			foreach (Contact old in contacts.ToArray())
			{
				if (current.Contains(old)) continue;
				if (live.Contains(old.a) && live.Contains(old.b) && !Ignored(old.a, old.b))
					Report(old, "Exit");
			}
			contacts.Clear();
			contacts.AddRange(now);
			foreach (Contact c in now)
				Report(c, before.Contains(c) ? "Stay" : "Enter");
		}

		// Clears ignored pairs and contacts; the engine calls it between tests.
		internal static void Reset()
		{
			ignored.Clear();
			contacts.Clear();
		}

		// True when the boxes overlap, or are apart by at most gap on every axis (a negative gap
		// asks for that much overlap).
		static bool Touching(Bounds a, Bounds b, float gap)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			for (int i = 0; i < 3; i++)
				if (amin[i] > bmax[i] + gap || bmin[i] > amax[i] + gap) return false;
			return true;
		}

		static void Report(Contact c, string phase)
		{
			Deliver(c.a, c.b, c, phase);
			Deliver(c.b, c.a, c, phase);
		}

		static void Deliver(Collider self, Collider other, Contact c, string phase)
		{
			if (!self || !other) return;
			object value = other;
			string message = "OnTrigger" + phase;
			if (!c.trigger)
			{
				message = "OnCollision" + phase;
				value = new Collision(other, c.boxA, c.boxB);
			}
			GameObject go = self.gameObject;
			Rigidbody body = self.attachedRigidbody;
			if (go) go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
			if (body && body.gameObject != go && body.gameObject) body.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}

		// An unordered pair of colliders, compared by reference.
		struct Pair : IEquatable<Pair>
		{
			readonly Collider a, b;
			public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
			public bool Equals(Pair o) { return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a)); }
			public override bool Equals(object o) { return o is Pair p && Equals(p); }
			public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b); }
		}

		// A touching pair; the same pair as a trigger and as a collision are different contacts.
		sealed class Contact : IEquatable<Contact>
		{
			public readonly Collider a, b;
			public readonly bool trigger;
			public readonly Bounds boxA, boxB;
			readonly Pair pair;
			public Contact(Collider a, Collider b, bool trigger, Bounds boxA, Bounds boxB)
			{
				this.a = a; this.b = b; this.trigger = trigger; this.boxA = boxA; this.boxB = boxB;
				pair = new Pair(a, b);
			}
			public bool Equals(Contact o) { return o != null && trigger == o.trigger && pair.Equals(o.pair); }
			public override bool Equals(object o) { return Equals(o as Contact); }
			public override int GetHashCode() { return pair.GetHashCode() ^ (trigger ? 1 : 0); }
		}
	}

	public struct RaycastHit
	{
		internal Vector3 m_Point;
		internal float m_Distance;
		internal Collider m_Collider;

		public Vector3 point { get { return m_Point; } }
		public float distance { get { return m_Distance; } }
		public Collider collider { get { return m_Collider; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		// The body's transform when the collider belongs to one, as in Unity.
		public Transform transform
		{
			get
			{
				Rigidbody body = rigidbody;
				if (body != null) return body.transform;
				return collider != null ? collider.transform : null;
			}
		}
	}

	public struct ContactPoint
	{
		internal Vector3 m_Point;

		public Vector3 point { get { return m_Point; } }
	}

	// What a receiver of OnCollision* learns about the other side. One contact point, at the
	// middle of where the boxes meet.
	public class Collision
	{
		readonly Collider other;
		readonly ContactPoint[] points;

		internal Collision(Collider other, Bounds a, Bounds b)
		{
			this.other = other;
			Vector3 point = Vector3.zero;
			for (int i = 0; i < 3; i++)
				point[i] = (Math.Max(a.min[i], b.min[i]) + Math.Min(a.max[i], b.max[i])) / 2f;
			points = new[] { new ContactPoint { m_Point = point } };
		}

		public Rigidbody rigidbody { get { return other.attachedRigidbody; } }
		// The other body's object and transform when its collider belongs to one, as in Unity.
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : other.transform; } }
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : other.gameObject; } }
		public ContactPoint[] contacts { get { return points; } }
	}

	public struct LayerMask
	{
		// Unity's built-in layers and the project's own: dead bodies are on layer 12, the layer that
		// player.checkSpawn clears at the spawn point.
		static readonly string[] names = new string[32];
		static LayerMask()
		{
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			names[12] = "DeadPlayer";
		}

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask mask; mask.m_Mask = intVal; return mask; }

		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}

	public struct Bounds
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
		public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
		public Vector3 min { get { return m_Center - m_Extents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return m_Center + m_Extents; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			m_Extents = (max - min) * 0.5f;
			m_Center = min + m_Extents;
		}

		public void Encapsulate(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			SetMinMax(new Vector3(Math.Min(lo.x, point.x), Math.Min(lo.y, point.y), Math.Min(lo.z, point.z)),
				new Vector3(Math.Max(hi.x, point.x), Math.Max(hi.y, point.y), Math.Max(hi.z, point.z)));
		}

		public void Encapsulate(Bounds bounds)
		{
			Encapsulate(bounds.min);
			Encapsulate(bounds.max);
		}

		public void Expand(float amount) { m_Extents += new Vector3(amount, amount, amount) * 0.5f; }
		public void Expand(Vector3 amount) { m_Extents += amount * 0.5f; }

		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public static bool operator ==(Bounds a, Bounds b) { return a.center == b.center && a.extents == b.extents; }
		public static bool operator !=(Bounds a, Bounds b) { return !(a == b); }
		public override bool Equals(object other) { return other is Bounds b && m_Center.Equals(b.m_Center) && m_Extents.Equals(b.m_Extents); }
		public override int GetHashCode() { return m_Center.GetHashCode() ^ (m_Extents.GetHashCode() << 2); }
		public override string ToString() { return "Center: " + m_Center + ", Extents: " + m_Extents; }
	}
}
