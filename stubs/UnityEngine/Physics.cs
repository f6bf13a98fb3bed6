// Engine stand-in (stubs/UnityEngine): physics — colliders, rigidbodies, raycasts against box colliders and the collision records the host hands to scripts; nothing is simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			float distance;
			Vector3 normal;
			if (!Hit(ray, maxDistance, out distance, out normal)) return false;
			hitInfo = new RaycastHit { point = ray.GetPoint(distance), normal = normal, distance = distance, collider = this };
			return true;
		}

		/// <summary>
		/// A collider whose type does not override this is never hit, so only BoxCollider answers
		/// raycasts here. In Unity, every collider shape can be hit by Raycast.
		/// </summary>
		internal virtual bool Hit(Ray ray, float maxDistance, out float distance, out Vector3 normal) {
			distance = 0f;
			normal = Vector3.zero;
			return false;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		static float At(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		// The ray in the box's local space (scale included), so the ray parameter stays the world distance.
		internal override bool Hit(Ray ray, float maxDistance, out float distance, out Vector3 normal) {
			distance = 0f;
			normal = Vector3.zero;
			Vector3 scale = transform.lossyScale;
			if (scale.x == 0f || scale.y == 0f || scale.z == 0f) return false;
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 half = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) * 0.5f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			float side = 0f;
			for (int i = 0; i < 3; i++) {
				float lo = At(center, i) - At(half, i), hi = At(center, i) + At(half, i), oi = At(o, i), di = At(d, i);
				if (Math.Abs(di) < 1e-12f) {
					if (oi < lo || oi > hi) return false;
					continue;
				}
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				if (Math.Min(t1, t2) > tmin) { tmin = Math.Min(t1, t2); axis = i; side = di > 0f ? -1f : 1f; }
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			if (axis < 0 || tmax < tmin || tmin < 0f || tmin > maxDistance) return false;
			distance = tmin;
			Vector3 n = new Vector3(axis == 0 ? side / scale.x : 0f, axis == 1 ? side / scale.y : 0f, axis == 2 ? side / scale.z : 0f);
			normal = (transform.rotation * n).normalized;
			return true;
		}
	}

	public class Rigidbody : Component {
		public bool isKinematic { get; set; }
	}

	public struct RaycastHit {
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform => collider != null ? collider.transform : null;
	}

	public struct ContactPoint {
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Collider thisCollider { get; set; }
		public Collider otherCollider { get; set; }

		public ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider) : this() {
			this.point = point;
			this.normal = normal;
			this.thisCollider = thisCollider;
			this.otherCollider = otherCollider;
		}
	}

	public class Collision {
		public Collider collider { get; set; }
		public Rigidbody rigidbody { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public Transform transform => rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null;
		public GameObject gameObject => transform != null ? transform.gameObject : null;
	}

	public static class Physics {
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public static bool queriesHitTriggers { get; set; } = true;

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) {
				RaycastHit hit;
				if (c.enabled && (queriesHitTriggers || !c.isTrigger) && (layerMask & (1 << c.gameObject.layer)) != 0
					&& c.Raycast(ray, out hit, maxDistance))
					hits.Add(hit);
			}
			return hits.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit hit in RaycastAll(ray, maxDistance, layerMask))
				if (!found || hit.distance < hitInfo.distance) { hitInfo = hit; found = true; }
			return found;
		}
	}
}
