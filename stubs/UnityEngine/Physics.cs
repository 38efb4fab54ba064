// Unity stand-in: plain 2D box physics. A collider is the box around its object's position,
// |localScale| wide and high; bodies move by their velocity and report when boxes begin or stop
// overlapping. No bounce, no solver. Plain own code, not Unity's.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center, size = Vector3.one;
		/// <summary>
		/// Ignores rotation and the parents' scale, while Unity's bounds are the world-space box
		/// around the rotated, fully scaled collider.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.localScale;
				return new Bounds(transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z),
					new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)));
			}
		}
		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.isAsset; } }
	}
	public class BoxCollider : Collider { }
	/// <summary>
	/// The radius is unused: the sphere is measured as a box from size, while Unity's sphere bounds
	/// come from its radius.
	/// </summary>
	public class SphereCollider : Collider { public float radius = 0.5f; }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true;
		public float drag;
		public void AddForce(Vector3 force, ForceMode mode)
		{
			// There is no mass here, so Impulse and Force act as if the mass were 1, while Unity
			// divides both by the body's mass.
			velocity += mode == ForceMode.VelocityChange || mode == ForceMode.Impulse ? force : force * Time.deltaTime;
		}
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
	}

	public struct ContactPoint { public Vector3 point; }

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector3 gravity;
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		/// <summary>
		/// Leaves gravity at zero, while Unity's default gravity is (0, -9.81, 0).
		/// </summary>
		internal static void Reset() { gravity = Vector3.zero; touching.Clear(); }

		static IEnumerable<Collider> Colliders()
		{
			return Host.sceneObjects.ToArray().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live);
		}

		internal static void Step(float dt)
		{
			var bodies = Host.sceneObjects.ToArray().Select(g => g.rigidbody).Where(b => b != null && b.gameObject.activeInHierarchy).ToList();
			foreach (var rb in bodies)
			{
				if (rb.useGravity) rb.velocity += gravity * dt;
				rb.velocity *= Math.Max(0, 1 - rb.drag * dt);
				rb.transform.position += rb.velocity * dt;
			}
			var all = Colliders().ToList();
			foreach (var rb in bodies)
			{
				Collider c = rb.collider;
				foreach (var o in all)
				{
					if (c == null || !c.Live || o == c || !o.Live || IsPartOf(o.transform, rb.transform)) continue;
					var key = Tuple.Create(c, o);
					bool overlap = c.bounds.Intersects2D(o.bounds);
					bool was = touching.Contains(key) || touching.Contains(Tuple.Create(o, c));
					if (overlap && !was)
					{
						touching.Add(key);
						if (c.isTrigger || o.isTrigger) { Host.Send(c.gameObject, "OnTriggerEnter", o); Host.Send(o.gameObject, "OnTriggerEnter", c); }
						else
						{
							Vector3 p = Closest(o.bounds, c.bounds.center);
							Host.Send(c.gameObject, "OnCollisionEnter", new Collision { collider = o, contacts = new[] { new ContactPoint { point = p } } });
							Host.Send(o.gameObject, "OnCollisionEnter", new Collision { collider = c, contacts = new[] { new ContactPoint { point = p } } });
						}
					}
					else if (!overlap && was)
					{
						touching.Remove(key); touching.Remove(Tuple.Create(o, c));
						// Solid boxes that move apart send no OnCollisionExit here, while Unity
						// sends one.
						if (c.isTrigger || o.isTrigger) { Host.Send(c.gameObject, "OnTriggerExit", o); Host.Send(o.gameObject, "OnTriggerExit", c); }
					}
				}
			}
			touching.RemoveWhere(k => k.Item1.destroyed || k.Item2.destroyed);
		}

		static bool IsPartOf(Transform t, Transform body)
		{
			for (; t != null; t = t.parent) if (t == body) return true;
			return false;
		}

		static Vector3 Closest(Bounds b, Vector3 p)
		{
			return new Vector3(Math.Min(Math.Max(p.x, b.min.x), b.max.x), Math.Min(Math.Max(p.y, b.min.y), b.max.y), p.z);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Raycast(origin, direction, out hit, distance, DefaultRaycastLayers); }

		// Straight into the screen: the nearest (smallest z) box under the point. Otherwise a 2D ray against the boxes it enters.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			float best = float.PositiveInfinity;
			bool forward = Math.Abs(direction.x) < 1e-6f && Math.Abs(direction.y) < 1e-6f;
			Vector2 d = new Vector2(direction.x, direction.y).normalized;
			foreach (var c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				float t;
				if (forward)
				{
					t = b.center.z - origin.z;
					if (!b.Contains2D(origin) || t < 0 || t > distance) continue;
				}
				else if (!Enter(b, origin, d, out t) || t > distance) continue;
				if (t < best) { best = t; hit.collider = c; hit.distance = t; hit.point = forward ? new Vector3(origin.x, origin.y, b.center.z) : origin + (Vector3)(d * t); }
			}
			return hit.collider != null;
		}

		static bool Enter(Bounds b, Vector3 o, Vector2 d, out float t)
		{
			float tmin = 0, tmax = float.PositiveInfinity;
			t = 0;
			if (b.Contains2D(o)) return false;
			float[] oo = { o.x, o.y }, dd = { d.x, d.y }, lo = { b.min.x, b.min.y }, hi = { b.max.x, b.max.y };
			for (int i = 0; i < 2; i++)
			{
				if (Math.Abs(dd[i]) < 1e-6f) { if (oo[i] < lo[i] || oo[i] > hi[i]) return false; continue; }
				float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			t = tmin;
			return tmin <= tmax;
		}
	}
}
