// Part of the plain stand-in for the Unity engine, which is not rebuilt here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// Colliders are axis-aligned boxes: rotation is ignored, and a negative scale or a 180 degree
	// turn never gives a negative size.
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// The Rigidbody on this object or the nearest parent that has one, as in Unity.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
					if (body) return body;
				}
				return null;
			}
		}

		// As documented, the bounds are empty while the collider is disabled or its object inactive.
		public Bounds bounds
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy) return new Bounds(Vector3.zero, Vector3.zero);
				return WorldBox();
			}
		}

		// The world box, whether or not the collider is enabled. A plain Collider has no shape.
		internal virtual Bounds WorldBox() { return new Bounds(transform.position, Vector3.zero); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		internal override Bounds WorldBox()
		{
			Vector3 scale = transform.lossyScale;
			Vector3 c = transform.position + Vector3.Scale(center, scale);
			Vector3 s = Vector3.Scale(size, scale);
			return new Bounds(c, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
		}
	}

	// Nothing is simulated: no gravity, forces or pushing apart. The scripts move their bodies by
	// hand and ask SweepTest what is in the way; the body also makes its colliders' contacts report.
	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }

		// True with the nearest hit when the body, moved along direction, would touch another
		// collider within distance. Colliders it already overlaps are not reported, as in Unity.
		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity)
		{
			RaycastHit[] hits = SweepTestAll(direction, distance);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		// Every collider the body would touch within distance, nearest first, one hit per collider.
		public RaycastHit[] SweepTestAll(Vector3 direction, float distance = float.PositiveInfinity)
		{
			if (!gameObject.activeInHierarchy || direction.sqrMagnitude == 0f) return new RaycastHit[0];
			Vector3 dir = direction.normalized;
			Collider[] all = Physics.ActiveColliders();

			// The body's own colliders are those attached to it: on its object, or on children with
			// no Rigidbody of their own. Only the solid ones are swept, since a trigger does not
			// collide; a body made only of triggers sweeps those.
			var own = all.Where(c => c.attachedRigidbody == this).ToList();
			var swept = own.Where(c => !c.isTrigger).ToList();
			if (swept.Count == 0) swept = own;

			var hits = new List<RaycastHit>();
			foreach (Collider other in all)
			{
				if (other.attachedRigidbody == this) continue;
				Bounds target = other.WorldBox();
				bool found = false;
				RaycastHit best = new RaycastHit();
				foreach (Collider mine in swept)
				{
					if (Physics.Ignored(mine, other)) continue;
					RaycastHit hit;
					if (Physics.SweepBox(mine.WorldBox(), target, dir, distance, out hit) && (!found || hit.distance < best.distance))
					{
						best = hit;
						found = true;
					}
				}
				if (!found) continue;
				best.m_Collider = other;
				hits.Add(best);
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}

	// The 2D bodies and colliders are only held, never simulated: a falling body stays where it is.
	public class Rigidbody2D : Component
	{
		bool sleeping;

		public float gravityScale { get; set; } = 1f;

		public void Sleep() { sleeping = true; }
		public bool IsAwake() { return !sleeping; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
	}

	public class BoxCollider2D : Collider2D
	{
	}
}
