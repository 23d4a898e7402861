// Stand-in for Unity's UnityEngine physics: colliders as axis-aligned boxes or spheres, geometric ray/sphere queries, trigger messages, plain Rigidbody; no simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1 }

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		// world centre and half size of the box (radius < 0) or the sphere's centre and radius
		internal virtual void Shape(out Vector3 center, out Vector3 half, out float radius)
		{
			center = transform.position;
			half = Abs(transform.lossyScale) * 0.5f;
			radius = -1;
		}
		internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
		// the Rigidbody on this object or the nearest parent
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentValue) if (t.gameObject.GetComponent(typeof(Rigidbody)) is Rigidbody r) return r;
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override void Shape(out Vector3 c, out Vector3 half, out float radius)
		{
			c = transform.TransformPoint(center);
			half = Vector3.Scale(size, Abs(transform.lossyScale)) * 0.5f;
			radius = -1;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override void Shape(out Vector3 c, out Vector3 half, out float r)
		{
			Vector3 s = Abs(transform.lossyScale);
			c = transform.TransformPoint(center);
			half = Vector3.zero;
			r = radius * Math.Max(s.x, Math.Max(s.y, s.z));
		}
	}

	public class Rigidbody : Component
	{
		public float maxAngularVelocity = 7f;
		public void AddForce(Vector3 force, ForceMode mode) { }
		public void AddTorque(Vector3 torque, ForceMode mode) { }
	}

	public static class Physics
	{
		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
					foreach (Component c in go.components) if (c is Collider col && col.enabled && !col.destroyed) yield return col;
		}

		// Sweeps a sphere of radius r (0 for a ray) from origin along direction; a shape that already holds the start is hit only by a sphere.
		static RaycastHit[] Sweep(Vector3 origin, float r, Vector3 direction, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return hits.ToArray();
			foreach (Collider col in Colliders(layerMask))
			{
				col.Shape(out Vector3 c, out Vector3 half, out float radius);
				float t = radius >= 0 ? SphereEntry(origin - c, d, radius + r) : BoxEntry(origin - c, d, half + new Vector3(r, r, r));
				if (float.IsNaN(t) || t > maxDistance || (t < 0 && r == 0)) continue;
				t = Math.Max(t, 0);
				hits.Add(new RaycastHit { collider = col, distance = t, point = origin + d * t });
			}
			return hits.ToArray();
		}
		// entry distance along the ray (negative if the start is inside), NaN if missed
		static float SphereEntry(Vector3 o, Vector3 d, float radius)
		{
			float b = Vector3.Dot(o, d), c = o.sqrMagnitude - radius * radius, disc = b * b - c;
			if (disc < 0) return float.NaN;
			float s = (float)Math.Sqrt(disc);
			return -b + s < 0 ? float.NaN : -b - s;
		}
		static float BoxEntry(Vector3 o, Vector3 d, Vector3 half)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z }, ha = { half.x, half.y, half.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(da[i]) < 1e-9f) { if (Math.Abs(oa[i]) > ha[i]) return float.NaN; continue; }
				float t1 = (-ha[i] - oa[i]) / da[i], t2 = (ha[i] - oa[i]) / da[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			return tmin > tmax || tmax < 0 ? float.NaN : tmin;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Sweep(origin, 0, direction, maxDistance, layerMask); }
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) { return Sweep(origin, radius, direction, maxDistance, layerMask); }

		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		internal static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

		// the project's layer collision matrix: pairs of layers that raise no trigger messages
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) { ignoredLayers.Add((layer1, layer2)); ignoredLayers.Add((layer2, layer1)); }
			else { ignoredLayers.Remove((layer1, layer2)); ignoredLayers.Remove((layer2, layer1)); }
		}

		// One physics step of trigger messages: live colliders overlapping, one a trigger, one with an attached Rigidbody (not the same one), layers not ignored.
		// Exit for pairs no longer overlapping (or no longer live), Enter for new pairs, then Stay for every overlapping pair.
		internal static void Triggers()
		{
			var live = new List<Collider>(Colliders(~0));
			int n = live.Count;
			var bodies = new Rigidbody[n];
			var centers = new Vector3[n];
			var halves = new Vector3[n];
			var radii = new float[n];
			for (int i = 0; i < n; i++)
			{
				bodies[i] = live[i].attachedRigidbody;
				live[i].Shape(out centers[i], out halves[i], out radii[i]);
				radii[i] = Math.Max(radii[i], 0);
			}
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < n; i++)
				if ((object)bodies[i] != null)
					for (int j = 0; j < n; j++)
					{
						if (j == i || !(live[i].isTrigger || live[j].isTrigger) || ReferenceEquals(bodies[j], bodies[i])) continue;
						// boxes touch when their centres are within the summed half sizes on every axis; a sphere adds its radius to the distance allowed
						Vector3 a = centers[i], b = centers[j], ha = halves[i], hb = halves[j];
						float dx = Math.Max(Math.Abs(a.x - b.x) - ha.x - hb.x, 0), dy = Math.Max(Math.Abs(a.y - b.y) - ha.y - hb.y, 0), dz = Math.Max(Math.Abs(a.z - b.z) - ha.z - hb.z, 0), r = radii[i] + radii[j];
						if (dx * dx + dy * dy + dz * dz <= r * r && !ignoredLayers.Contains((live[i].gameObject.layer, live[j].gameObject.layer)) && !now.Contains((live[j], live[i]))) now.Add((live[i], live[j]));
					}
			var before = touching;
			touching = now;
			foreach (var p in before) if (!Has(now, p)) Tell(p, "OnTriggerExit");
			foreach (var p in now) if (!Has(before, p)) Tell(p, "OnTriggerEnter");
			foreach (var p in now) Tell(p, "OnTriggerStay");
		}
		static bool Has(HashSet<(Collider, Collider)> s, (Collider a, Collider b) p) { return s.Contains(p) || s.Contains((p.b, p.a)); }
		static void Tell((Collider a, Collider b) p, string message)
		{
			foreach ((Collider c, Collider other) in new[] { (p.a, p.b), (p.b, p.a) })
				if (c.gameObject.activeInHierarchy) foreach (Component s in c.gameObject.components.ToArray()) Engine.Call(s, message, other);
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			foreach (Collider col in Colliders(layerMask))
			{
				col.Shape(out Vector3 c, out Vector3 half, out float r);
				Vector3 o = position - c, q = Collider.Abs(o) - half;
				if (r >= 0 ? o.magnitude <= r + radius : new Vector3(Math.Max(q.x, 0), Math.Max(q.y, 0), Math.Max(q.z, 0)).magnitude <= radius) return true;
			}
			return false;
		}
	}

	public class Collider2D : Component
	{
		public bool enabled = true;
		public Vector2 offset;
		internal virtual Vector2 Size { get { return new Vector2(1, 1); } }
		// axis-aligned box on transform.position + offset, half size size * |lossyScale| / 2; rotation ignored
		public bool OverlapPoint(Vector2 point)
		{
			if (!enabled || !gameObject.activeInHierarchy) return false;
			Vector3 p = transform.position, s = Collider.Abs(transform.lossyScale);
			Vector2 size = Size;
			return Math.Abs(point.x - p.x - offset.x) <= size.x * s.x / 2 && Math.Abs(point.y - p.y - offset.y) <= size.y * s.y / 2;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 Size { get { return size; } }
	}
}
