// Stand-in for the Unity engine's 2D and 3D colliders (Collider2D, BoxCollider2D, CircleCollider2D, PolygonCollider2D, Collider, BoxCollider).
namespace UnityEngine {
	internal interface IShape {
		Bounds bounds { get; }
		bool isTrigger { get; }
		IBody body { get; }
	}

	// Every collider is a box: its local box through the transform (position, rotation, lossy scale), boxed
	// again in world axes. A 2D box reaches 10000 units in z, so a world point at any depth can be inside.
	public class Collider2D : Behaviour, IShape {
		static Collider2D() { PhysicsWorld.Hook(); }
		public bool isTrigger { get; set; }
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
		IBody IShape.body => attachedRigidbody;
		internal virtual Vector2 Center => Vector2.zero;
		internal virtual Vector2 Size => Vector2.one;
		public Bounds bounds {
			get {
				Bounds b = PhysicsWorld.Box(transform, Center, Size);
				return new Bounds(new Vector3(b.center.x, b.center.y, transform.position.z), new Vector3(b.size.x, b.size.y, 2e4f));
			}
		}
		public bool OverlapPoint(Vector2 point) => bounds.Contains(new Vector3(point.x, point.y, transform.position.z));
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size { get; set; } = Vector2.one;
		internal override Vector2 Size => size;
	}

	public class CircleCollider2D : Collider2D {
		public float radius { get; set; } = 0.5f;
		internal override Vector2 Size => new Vector2(radius * 2, radius * 2);
	}

	// The box around its points (a unit square by default).
	public class PolygonCollider2D : Collider2D {
		public Vector2[] points { get; set; } = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
		Bounds Outline {
			get {
				var b = new Bounds(points[0], Vector3.zero);
				foreach (Vector2 p in points) b.Encapsulate(p);
				return b;
			}
		}
		internal override Vector2 Center => Outline.center;
		internal override Vector2 Size => Outline.size;
	}

	public class Collider : Behaviour, IShape {
		static Collider() { PhysicsWorld.Hook(); }
		public bool isTrigger { get; set; }
		IBody IShape.body => GetComponentInParent<Rigidbody>();
		internal virtual Vector3 Size => Vector3.one;
		public Bounds bounds => PhysicsWorld.Box(transform, Vector3.zero, Size);
	}

	public class BoxCollider : Collider {
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 Size => size;
	}
}
