// Stand-in for the Unity engine (written for this project, not the engine's code): box colliders, raycasts,
// collision messages and rigidbodies that rest until pushed or touched, then move under gravity.
// Nothing more: no bounce, no stacking.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled = true;
		// A box of its size times the object's scale, at the object's position.
		internal (Vector3 min, Vector3 max) Box {
			get {
				var size = (this as BoxCollider)?.size ?? Vector3.one;
				var s = transform.localScale;
				var half = new Vector3 (size.x * System.Math.Abs (s.x), size.y * System.Math.Abs (s.y), size.z * System.Math.Abs (s.z)) / 2;
				return (transform.position - half, transform.position + half);
			}
		}
	}
	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
	}

	public enum RigidbodyConstraints { None = 0, FreezePosition = 14 }

	public class Rigidbody : Component {
		public float mass = 1;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;
		public Vector3 velocity;
		/// <summary>
		/// A body stays put, gravity or not, until AddForce or a touch from a moving body wakes it;
		/// in Unity a non-kinematic body falls from the start.
		/// </summary>
		internal bool awake;
		internal bool Moving => awake && !isKinematic && velocity.magnitude > 0;
		public void AddForce (Vector3 force) {
			velocity += force / mass * Time.fixedDeltaTime;
			awake = true;
		}
		public void AddExplosionForce (float force, Vector3 position, float radius, float upwardsModifier) {
			var away = transform.position - position;
			if (away.magnitude <= radius)
				AddForce ((away.normalized + Vector3.up * upwardsModifier).normalized * force * (1 - away.magnitude / radius));
		}
	}

	public struct ContactPoint {
		public Vector3 point;
	}
	public class Collision {
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		static List<Collider> Colliders () => Engine.Live ().SelectMany (g => g.GetComponents<Collider> ()).Where (c => c.enabled).ToList ();
		static float Axis (Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance) {
			hit = default;
			foreach (var c in Colliders ()) {
				var (min, max) = c.Box;
				// Starting at 0, a ray from inside a box hits it at distance 0; Unity's Raycast
				// skips colliders the ray starts inside.
				float near = 0, far = maxDistance;
				for (int i = 0; i < 3 && near <= far; i++) {
					float o = Axis (ray.origin, i), d = Axis (ray.direction, i), lo = Axis (min, i), hi = Axis (max, i);
					if (System.Math.Abs (d) < 1e-7f) {
						if (o < lo || o > hi)
							near = far + 1;
						continue;
					}
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = System.Math.Max (near, System.Math.Min (t1, t2));
					far = System.Math.Min (far, System.Math.Max (t1, t2));
				}
				if (near <= far && (hit.collider == null || near < hit.distance))
					hit = new RaycastHit { collider = c, distance = near, point = ray.origin + ray.direction * near };
			}
			return hit.collider != null;
		}

		// Each frame: bodies move, and two colliders that start to overlap, one with a Rigidbody, both get
		// OnCollisionEnter; a moving body wakes a resting one it touches.
		internal static void Step () {
			foreach (var body in Engine.Live ().SelectMany (g => g.GetComponents<Rigidbody> ()))
				if (body.awake && !body.isKinematic && (body.constraints & RigidbodyConstraints.FreezePosition) == 0) {
					if (body.useGravity)
						body.velocity += gravity * Time.deltaTime;
					body.transform.position += body.velocity * Time.deltaTime;
				}
			var colliders = Colliders ().Select (c => (c, body: c.GetComponent<Rigidbody> (), box: c.Box)).ToList ();
			var now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					var (a, ra, (amin, amax)) = colliders[i];
					var (b, rb, (bmin, bmax)) = colliders[j];
					if (ra == null && rb == null || amin.x > bmax.x || bmin.x > amax.x || amin.y > bmax.y || bmin.y > amax.y || amin.z > bmax.z || bmin.z > amax.z)
						continue;
					now.Add ((a, b));
					if (touching.Contains ((a, b)))
						continue;
					if (ra != null && ra.Moving && rb != null)
						rb.awake = true;
					if (rb != null && rb.Moving && ra != null)
						ra.awake = true;
					var contact = new[] { new ContactPoint { point = (Vector3.Lerp (amin, amax, 0.5f) + Vector3.Lerp (bmin, bmax, 0.5f)) / 2 } };
					Enter (a, b, contact);
					Enter (b, a, contact);
				}
			touching = now;
		}
		static void Enter (Collider self, Collider other, ContactPoint[] contacts) {
			foreach (var m in self.GetComponents<MonoBehaviour> ())
				Engine.Send (m, "OnCollisionEnter", new object[] { new Collision { collider = other, contacts = contacts } });
		}
	}
}
