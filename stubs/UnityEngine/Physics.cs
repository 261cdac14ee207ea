// Stand-in for the Unity engine's physics: world-aligned Box, Sphere and Capsule colliders, rigidbodies that move by
// velocity and gravity and are pushed out of solid colliders, raycasts and sweeps, and trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
	public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		/// <summary>
		/// Unlike Unity, this always gives the hit collider's transform even when a rigidbody is
		/// attached; Unity gives the rigidbody's transform in that case.
		/// </summary>
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public struct ContactPoint {
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	public class Collision {
		public Collider collider;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts = new ContactPoint[0];
		/// <summary>
		/// Here gameObject and transform always come from the other collider; Unity gives those of
		/// the other rigidbody when one is attached.
		/// </summary>
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public class Collider : Component {
		[SerializeField] bool isEnabled = true;
		public bool isTrigger;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; }
				return null;
			}
		}
		internal bool Live { get { return isEnabled && !destroyed && go.activeInHierarchy; } }
		/// <summary>The world-aligned box the shape fills.</summary>
		internal virtual void Box(out Vector3 min, out Vector3 max) { min = max = transform.position; }
		internal Vector3 Center { get { Vector3 a, b; Box(out a, out b); return (a + b) / 2f; } }
		public Bounds bounds { get { Vector3 a, b; Box(out a, out b); return new Bounds((a + b) / 2f, b - a); } }
		internal virtual bool Contains(Vector3 p) { Vector3 a, b; Box(out a, out b); return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
		/// <summary>Where a sphere of the radius, moving along the unit direction, first touches the shape.</summary>
		internal virtual bool Sweep(Vector3 origin, Vector3 dir, float radius, out float distance, out Vector3 normal) {
			Vector3 a, b;
			Box(out a, out b);
			Vector3 r = new Vector3(radius, radius, radius);
			return Physics.RayBox(origin, dir, a - r, b + r, out distance, out normal);
		}
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit();
			float d; Vector3 n;
			if (!Live || !Sweep(ray.origin, ray.direction.normalized, 0f, out d, out n) || d > maxDistance) return false;
			hit = new RaycastHit { point = ray.origin + ray.direction.normalized * d, normal = n, distance = d, collider = this };
			return true;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override void Box(out Vector3 min, out Vector3 max) {
			// The box keeps to the world axes and ignores the transform's rotation, so a turned
			// object gets an unturned box; Unity's box collider turns with its transform.
			Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale);
			s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) / 2f;
			min = c - s; max = c + s;
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
		internal override void Box(out Vector3 min, out Vector3 max) {
			Vector3 c = transform.TransformPoint(center), r = Vector3.one * WorldRadius;
			min = c - r; max = c + r;
		}
		internal override bool Contains(Vector3 p) { return (p - transform.TransformPoint(center)).sqrMagnitude <= WorldRadius * WorldRadius; }
		internal override bool Sweep(Vector3 origin, Vector3 dir, float radius, out float distance, out Vector3 normal) {
			Vector3 c = transform.TransformPoint(center);
			float r = WorldRadius + radius;
			Vector3 m = origin - c;
			float b = Vector3.Dot(m, dir), cc = Vector3.Dot(m, m) - r * r;
			distance = 0f; normal = Vector3.zero;
			if (cc > 0f && b > 0f) return false;
			float disc = b * b - cc;
			if (disc < 0f) return false;
			distance = Mathf.Max(0f, -b - Mathf.Sqrt(disc));
			normal = (origin + dir * distance - c).normalized;
			return true;
		}
	}

	/// <summary>Upright: its box is radius wide and height tall.</summary>
	public class CapsuleCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		/// <summary>
		/// The capsule is filled as an upright box with no direction axis and no rounded ends;
		/// Unity uses a rounded capsule along its chosen axis.
		/// </summary>
		internal override void Box(out Vector3 min, out Vector3 max) {
			Vector3 c = transform.TransformPoint(center), s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
			float h = Mathf.Max(height * Mathf.Abs(s.y), 2f * r) / 2f;
			min = c - new Vector3(r, h, r); max = c + new Vector3(r, h, r);
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		public RigidbodyInterpolation interpolation;
		public bool detectCollisions = true;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		/// <summary>
		/// Velocity changes at once here; Unity gathers added forces and applies them at the next
		/// physics step, so velocity read right after this call is still the old value there.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) {
			if (isKinematic) return;
			float dt = Time.fixedDeltaTime;
			switch (mode) {
				case ForceMode.Force: velocity += force / mass * dt; break;
				case ForceMode.Acceleration: velocity += force * dt; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque(Vector3 torque, ForceMode mode) {
			if (isKinematic) return;
			angularVelocity += mode == ForceMode.Force ? torque / mass * Time.fixedDeltaTime : (mode == ForceMode.Impulse ? torque / mass : torque);
		}
	}

	public struct Bounds {
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size / 2f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Contains(Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
	}

	public static class Physics {
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public static bool queriesHitTriggers = true;
		static HashSet<long> triggerPairs = new HashSet<long>(), collisionPairs = new HashSet<long>();
		static readonly Dictionary<long, Collider[]> pairColliders = new Dictionary<long, Collider[]>();

		internal static void Reset() { triggerPairs.Clear(); collisionPairs.Clear(); pairColliders.Clear(); }

		static List<Collider> LiveColliders() {
			List<Collider> found = new List<Collider>();
			foreach (Component c in Engine.ActiveComponents(typeof(Collider))) if (((Collider)c).enabled) found.Add((Collider)c);
			return found;
		}

		internal static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float distance, out Vector3 normal) {
			float tmin = 0f, tmax = float.MaxValue;
			normal = Vector3.zero;
			distance = 0f;
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs(d[i]) < 1E-8f) {
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				float sign = -1f;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; sign = 1f; }
				if (t1 > tmin) { tmin = t1; normal = Vector3.zero; normal[i] = sign; }
				tmax = Mathf.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			distance = tmin;
			return true;
		}

		static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) {
			return Cast(LiveColliders(), origin, radius, direction, out hit, maxDistance, layerMask);
		}
		static bool Cast(List<Collider> colliders, Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) {
			hit = new RaycastHit();
			Vector3 dir = direction.normalized;
			bool found = false;
			foreach (Collider c in colliders) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !queriesHitTriggers) || c.Contains(origin)) continue;
				float d; Vector3 n;
				if (!c.Sweep(origin, dir, radius, out d, out n) || d > maxDistance || (found && d >= hit.distance)) continue;
				found = true;
				hit = new RaycastHit { distance = d, normal = n, collider = c, point = origin + dir * d - n * radius };
			}
			return found;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Cast(origin, 0f, direction, out h, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Cast(origin, 0f, direction, out h, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { RaycastHit h; return Cast(origin, 0f, direction, out h, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Cast(origin, 0f, direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { return Cast(origin, 0f, direction, out hit, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) { return Cast(origin, 0f, direction, out hit, maxDistance, layerMask); }
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Cast(ray.origin, 0f, ray.direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Cast(ray.origin, 0f, ray.direction, out hit, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { return Cast(ray.origin, 0f, ray.direction, out hit, maxDistance, layerMask); }
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit) { return Cast(origin, radius, direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance) { return Cast(origin, radius, direction, out hit, maxDistance, DefaultRaycastLayers); }
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) { return Cast(origin, radius, direction, out hit, maxDistance, layerMask); }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float maxDistance, int layerMask) { return Cast(ray.origin, radius, ray.direction, out hit, maxDistance, layerMask); }
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) {
			hit = new RaycastHit();
			bool found = false;
			List<Collider> colliders = LiveColliders();
			// Five spheres are cast from evenly spaced points on the segment (at 0, ¼, ½, ¾ and 1
			// of the way), and the nearest hit wins, rather than one whole capsule being swept as
			// Unity does.
			for (int i = 0; i <= 4; i++) {
				RaycastHit h;
				if (Cast(colliders, Vector3.Lerp(point1, point2, i / 4f), radius, direction, out h, maxDistance, layerMask) && (!found || h.distance < hit.distance)) { hit = h; found = true; }
			}
			return found;
		}
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hit, float maxDistance) { return CapsuleCast(point1, point2, radius, direction, out hit, maxDistance, DefaultRaycastLayers); }
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hit) { return CapsuleCast(point1, point2, radius, direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }

		/// <summary>
		/// Every shape is tested as its world-aligned box, so spheres and capsules touch as their
		/// boxes, and the push is along the one axis of least depth. Unity tests the true shapes.
		/// </summary>
		static bool Overlap(Collider a, Collider b, out Vector3 push) {
			Vector3 amin, amax, bmin, bmax;
			a.Box(out amin, out amax); b.Box(out bmin, out bmax);
			push = Vector3.zero;
			float best = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				float up = bmax[i] - amin[i], down = amax[i] - bmin[i];
				if (up < 0f || down < 0f) return false;
				if (up < best) { best = up; push = Vector3.zero; push[i] = up; }
				if (down < best) { best = down; push = Vector3.zero; push[i] = -down; }
			}
			return true;
		}

		static long Key(Collider a, Collider b) {
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x << 32) ^ (uint)y : (y << 32) ^ (uint)x;
		}

		/// <summary>One fixed step: bodies move, are pushed out of solid colliders, and messages go out.</summary>
		internal static void Simulate(float dt) {
			foreach (Component c in Engine.ActiveComponents(typeof(Rigidbody))) {
				Rigidbody body = (Rigidbody)c;
				if (body.isKinematic) continue;
				if (body.useGravity) body.velocity += gravity * dt;
				if (body.drag > 0f) body.velocity *= 1f / (1f + body.drag * dt);
				if ((body.constraints & RigidbodyConstraints.FreezePositionX) != 0) body.velocity = new Vector3(0f, body.velocity.y, body.velocity.z);
				if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0) body.velocity = new Vector3(body.velocity.x, 0f, body.velocity.z);
				if ((body.constraints & RigidbodyConstraints.FreezePositionZ) != 0) body.velocity = new Vector3(body.velocity.x, body.velocity.y, 0f);
				body.transform.position += body.velocity * dt;
				// Rotation is held only when all three rotation axes are frozen; Unity freezes
				// each axis on its own.
				if ((body.constraints & RigidbodyConstraints.FreezeRotation) != RigidbodyConstraints.FreezeRotation && body.angularVelocity != Vector3.zero) {
					body.transform.rotation = Quaternion.AngleAxis(body.angularVelocity.magnitude * Mathf.Rad2Deg * dt, body.angularVelocity) * body.transform.rotation;
				}
			}
			List<Collider> colliders = LiveColliders();
			HashSet<long> triggers = new HashSet<long>(), collisions = new HashSet<long>();
			List<Collider[]> enteredTriggers = new List<Collider[]>(), enteredCollisions = new List<Collider[]>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra == null && rb == null || (ra != null && ra == rb)) continue;
					if ((ra != null && !ra.detectCollisions) || (rb != null && !rb.detectCollisions)) continue;
					Vector3 push;
					if (!Overlap(a, b, out push)) continue;
					long key = Key(a, b);
					pairColliders[key] = new[] { a, b };
					if (a.isTrigger || b.isTrigger) {
						triggers.Add(key);
						if (!triggerPairs.Contains(key)) enteredTriggers.Add(new[] { a, b });
						continue;
					}
					bool aMoves = ra != null && !ra.isKinematic, bMoves = rb != null && !rb.isKinematic;
					if (!aMoves && !bMoves) continue;
					collisions.Add(key);
					if (!collisionPairs.Contains(key)) enteredCollisions.Add(new[] { a, b });
					if (aMoves && bMoves) { PushOut(ra, push / 2f); PushOut(rb, -push / 2f); }
					else if (aMoves) PushOut(ra, push);
					else PushOut(rb, -push);
				}
			}
			HashSet<long> oldTriggers = triggerPairs, oldCollisions = collisionPairs;
			triggerPairs = triggers;
			collisionPairs = collisions;
			foreach (Collider[] p in enteredTriggers) { SendTrigger(p[0], p[1], "OnTriggerEnter"); SendTrigger(p[1], p[0], "OnTriggerEnter"); }
			foreach (Collider[] p in enteredCollisions) { SendCollision(p[0], p[1], "OnCollisionEnter"); SendCollision(p[1], p[0], "OnCollisionEnter"); }
			foreach (long key in oldTriggers) if (!triggers.Contains(key)) Exit(key, "OnTriggerExit", false);
			foreach (long key in oldCollisions) if (!collisions.Contains(key)) Exit(key, "OnCollisionExit", true);
		}

		static void Exit(long key, string message, bool collision) {
			Collider[] p = pairColliders[key];
			pairColliders.Remove(key);
			if (!p[0].Live || !p[1].Live) return;
			if (collision) { SendCollision(p[0], p[1], message); SendCollision(p[1], p[0], message); }
			else { SendTrigger(p[0], p[1], message); SendTrigger(p[1], p[0], message); }
		}

		static void PushOut(Rigidbody body, Vector3 push) {
			body.transform.position += push;
			for (int i = 0; i < 3; i++) {
				if (push[i] != 0f && Mathf.Sign(body.velocity[i]) != Mathf.Sign(push[i])) { Vector3 v = body.velocity; v[i] = 0f; body.velocity = v; }
			}
		}

		static void Deliver(Collider self, string message, object arg) {
			if (!self.Live) return;
			self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject && body.gameObject.activeInHierarchy) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
		static void SendTrigger(Collider self, Collider other, string message) { Deliver(self, message, other); }
		static void SendCollision(Collider self, Collider other, string message) {
			Rigidbody ra = self.attachedRigidbody, rb = other.attachedRigidbody;
			Vector3 rel = (rb != null ? rb.velocity : Vector3.zero) - (ra != null ? ra.velocity : Vector3.zero);
			// One contact is given, at the midpoint of the two centres, with its normal along the
			// line between the centres; Unity reports points on the touching surfaces.
			Vector3 point = (self.Center + other.Center) / 2f;
			Collision c = new Collision { collider = other, relativeVelocity = rel, contacts = new[] { new ContactPoint { point = point, normal = (self.Center - other.Center).normalized, thisCollider = self, otherCollider = other } } };
			Deliver(self, message, c);
		}
	}
}
