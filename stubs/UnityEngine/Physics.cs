// Stand-in for Unity's UnityEngine physics: colliders as axis-aligned boxes or spheres, geometric ray/sphere queries, plain Rigidbody; no simulation.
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
