// Stand-in for the Unity engine's physics queries and contacts (Physics2D, Collision2D, Collision) and its stepping.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Physics2D {
		internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
			var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
			if (ignore) ignored.Add(key); else ignored.Remove(key);
		}

		// Of the colliders in the physics world holding the point, the one with the lowest z (the first found
		// on a tie).
		public static Collider2D OverlapPoint(Vector2 point) {
			Collider2D best = null;
			foreach (Collider2D c in PhysicsWorld.Shapes<Collider2D>())
				if (c.OverlapPoint(point) && (best == null || c.transform.position.z < best.transform.position.z)) best = c;
			return best;
		}
	}

	public class Collision2D {
		internal Collision2D(Collider2D other) { collider = other; }
		public Collider2D collider { get; }
		public Transform transform => collider.transform;
	}

	public class Collision {
		internal Collision(Collider other) { collider = other; }
		public Collider collider { get; }
	}

	internal static class PhysicsWorld {
		static PhysicsWorld() {
			PlayerLoop.fixedUpdate += () => { World<Collider2D, Rigidbody2D>.Step(); World<Collider, Rigidbody>.Step(); };
			PlayerLoop.reset += () => { World<Collider2D, Rigidbody2D>.Clear(); World<Collider, Rigidbody>.Clear(); Physics2D.ignored.Clear(); };
		}
		internal static void Hook() { }

		internal static Bounds Box(Transform t, Vector3 center, Vector3 size) {
			var b = new Bounds(t.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(t.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
			return b;
		}

		// Colliders in the physics world: enabled, on an active object, not on a body that is not simulated.
		internal static List<T> Shapes<T>() where T : Behaviour, IShape {
			var list = new List<T>();
			foreach (GameObject go in GameObject.all)
				if (go.activeInHierarchy)
					foreach (T c in go.GetComponents<T>())
						if (c.enabled && !(c.body is Rigidbody2D rb && !rb.simulated)) list.Add(c);
			return list;
		}
	}

	// One frame of 2D or 3D physics. First free bodies move: a body in a solid contact does not fall (on an
	// effector's collider it rides at the effector's speed), others gain gravity; velocity moves the transform.
	// Then contacts: a pair of colliders touches while their boxes intersect. A pair is taken up only when one
	// side moves: it belongs to a non-static body, or has no body and its box changed since the last frame.
	// A new pair sends OnCollisionEnter(2D), or OnTriggerEnter(2D) if either is a trigger, to both objects, and
	// a solid one stops the free bodies in it; a trigger pair that ends sends OnTriggerExit(2D).
	static class World<C, B> where C : Behaviour, IShape where B : Component, IBody {
		static Dictionary<(int, int), (C, C)> contacts = new Dictionary<(int, int), (C, C)>();
		static Dictionary<C, Bounds> seen = new Dictionary<C, Bounds>();
		static readonly bool flat = typeof(C) == typeof(Collider2D);

		internal static void Clear() { contacts.Clear(); seen.Clear(); }

		internal static void Step() {
			foreach (GameObject go in GameObject.all) {
				if (!go.activeInHierarchy) continue;
				foreach (IBody body in go.GetComponents<B>()) {
					if (!body.free) continue;
					bool rest = false;
					foreach (var (x, y) in contacts.Values) {
						C other = x.body == body ? y : y.body == body ? x : null;
						if (other == null || x.isTrigger || y.isTrigger) continue;
						rest = true;
						var effector = other.GetComponent<SurfaceEffector2D>();
						if (effector != null && effector.enabled) body.speed = other.transform.right * effector.speed;
					}
					// Gravity over the frame, half of it on the way, so a flight follows p0 + v t + g t^2 / 2.
					Vector3 fall = rest ? Vector3.zero : Vector3.down * (9.81f * Time.deltaTime);
					go.transform.position += (body.speed + fall * 0.5f) * Time.deltaTime;
					body.speed += fall;
				}
			}
			List<C> shapes = PhysicsWorld.Shapes<C>();
			var boxes = new Dictionary<C, Bounds>();
			foreach (C c in shapes) boxes[c] = c.bounds;
			var now = new Dictionary<(int, int), (C, C)>();
			for (int i = 0; i < shapes.Count; i++)
				for (int j = i + 1; j < shapes.Count; j++) {
					C a = shapes[i], b = shapes[j];
					var key = (Math.Min(a.GetInstanceID(), b.GetInstanceID()), Math.Max(a.GetInstanceID(), b.GetInstanceID()));
					if (a.gameObject == b.gameObject || (a.body != null && a.body == b.body) || Ignored(a, b)) continue;
					if (!contacts.ContainsKey(key) && !Moving(a, boxes) && !Moving(b, boxes)) continue;
					if (boxes[a].Intersects(boxes[b])) now[key] = (a, b);
				}
			var old = contacts;
			contacts = now;
			seen = boxes;
			foreach (var pair in now) if (!old.ContainsKey(pair.Key)) Touch(pair.Value.Item1, pair.Value.Item2, "Enter");
			foreach (var pair in old)
				if (!now.ContainsKey(pair.Key) && (pair.Value.Item1.isTrigger || pair.Value.Item2.isTrigger)) Touch(pair.Value.Item1, pair.Value.Item2, "Exit");
		}

		static bool Moving(C c, Dictionary<C, Bounds> boxes) {
			if (c.body != null) return c.body.moving;
			return seen.TryGetValue(c, out Bounds was) && (was.center != boxes[c].center || was.size != boxes[c].size);
		}

		static bool Ignored(C a, C b) {
			int la = a.gameObject.layer, lb = b.gameObject.layer;
			return flat && Physics2D.ignored.Contains((Math.Min(la, lb), Math.Max(la, lb)));
		}

		static void Touch(C a, C b, string what) {
			bool trigger = a.isTrigger || b.isTrigger;
			if (!trigger && what == "Enter")
				foreach (C c in new[] { a, b }) if (c.body != null && c.body.free) c.body.speed = Vector3.zero;
			Send(a, b, trigger, what);
			Send(b, a, trigger, what);
		}

		static void Send(C to, C other, bool trigger, string what) {
			if (Object.IsNull(to)) return;
			object arg = trigger ? other : flat ? new Collision2D(other as Collider2D) : (object)new Collision(other as Collider);
			to.gameObject.SendMessage((trigger ? "OnTrigger" : "OnCollision") + what + (flat ? "2D" : ""), arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
