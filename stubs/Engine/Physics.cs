// Stands in for the Unity engine: colliders, ray and sphere casts against them, collisions and the camera.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
	}

	public class Collision
	{
		public Collision(Collider other) { collider = other; }
		public Collider collider { get; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public class Collision2D
	{
		Collider other;
		public Collision2D(Collider other) { this.other = other; }
		public GameObject gameObject => other.gameObject;
	}

	// Casts test the enabled Box/SphereColliders of active objects whose layer is in the mask.
	// A collider that already holds the start point is not hit (as in Unity).
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
			=> Cast(origin, direction, 0, out hitInfo, maxDistance, layerMask);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
			=> Cast(ray.origin, ray.direction, 0, out hitInfo, maxDistance, layerMask);
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
			=> Cast(origin, direction, radius, out hitInfo, maxDistance, layerMask);

		static bool Cast(Vector3 o, Vector3 dir, float radius, out RaycastHit hit, float maxDistance, int mask)
		{
			hit = default;
			Vector3 d = dir.normalized;
			float best = maxDistance;
			foreach (GameObject g in Host.objects.ToArray())
			{
				if (!g.activeInHierarchy || (mask & (1 << g.layer)) == 0) continue;
				foreach (Collider c in g.comps.OfType<Collider>())
				{
					if (!c.enabled) continue;
					float t; Vector3 n;
					bool ok = c is BoxCollider box ? HitBox(box, o, d, radius, out t, out n)
						: c is SphereCollider sph ? HitSphere(sph, o, d, radius, out t, out n) : Miss(out t, out n);
					if (!ok || t > best) continue;
					best = t;
					hit = new RaycastHit { collider = c, normal = n, point = o + d * t - n * radius };
				}
			}
			return hit.collider != null;
		}

		static bool Miss(out float t, out Vector3 n) { t = 0; n = Vector3.zero; return false; }

		// Slab test in the box's own frame; the box grows by the sphere's radius.
		static bool HitBox(BoxCollider b, Vector3 o, Vector3 d, float r, out float t, out Vector3 n)
		{
			Transform tr = b.transform;
			Vector3 s = tr.lossyScale;
			Quaternion inv = Quaternion.Inverse(tr.rotation);
			Vector3 lo = inv * (o - (tr.position + tr.rotation * Vector3.Scale(b.center, s)));
			Vector3 ld = inv * d;
			Vector3 half = Vector3.Scale(b.size, s);
			// Growing each half-extent by r gives the grown box square edges and corners, so a
			// SphereCast passing near a box edge or corner can hit here where Unity's swept sphere
			// would go by.
			float[] oo = { lo.x, lo.y, lo.z }, dd = { ld.x, ld.y, ld.z }, hh = { Math.Abs(half.x) / 2 + r, Math.Abs(half.y) / 2 + r, Math.Abs(half.z) / 2 + r };
			float tin = float.NegativeInfinity, tout = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dd[i]) < 1e-9f)
				{
					if (Math.Abs(oo[i]) > hh[i]) return Miss(out t, out n);
					continue;
				}
				float t1 = (-hh[i] - oo[i]) / dd[i], t2 = (hh[i] - oo[i]) / dd[i];
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > tin) { tin = t1; axis = i; }
				tout = Math.Min(tout, t2);
			}
			if (axis < 0 || tin < 0 || tin > tout) return Miss(out t, out n);
			float[] ln = new float[3];
			ln[axis] = dd[axis] > 0 ? -1 : 1;
			t = tin;
			n = tr.rotation * new Vector3(ln[0], ln[1], ln[2]);
			return true;
		}

		static bool HitSphere(SphereCollider c, Vector3 o, Vector3 d, float r, out float t, out Vector3 n)
		{
			Transform tr = c.transform;
			Vector3 s = tr.lossyScale;
			Vector3 center = tr.position + tr.rotation * Vector3.Scale(c.center, s);
			float R = c.radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))) + r;
			Vector3 oc = o - center;
			float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - R * R, disc = b * b - cc;
			if (cc < 0 || disc < 0 || (t = -b - (float)Math.Sqrt(disc)) < 0) return Miss(out t, out n);
			n = (o + d * t - center).normalized;
			return true;
		}
	}

	// Orthographic, looking along +z: screen x,y are world x,y; a screen point's z is the distance from the camera.
	public class Camera : Behaviour
	{
		// The first active camera tagged MainCamera, else the first active camera.
		public static Camera main
		{
			get
			{
				var cams = Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<Camera>()).Where(c => c.enabled).ToList();
				// The fallback to an untagged camera differs from Unity, whose Camera.main gives
				// null when no enabled camera is tagged MainCamera.
				return cams.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cams.FirstOrDefault();
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(p.x, p.y, transform.position.z + p.z);
		public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(p.x, p.y, p.z - transform.position.z);
		public Ray ScreenPointToRay(Vector3 p) => new Ray(new Vector3(p.x, p.y, transform.position.z), Vector3.forward);
	}
}
