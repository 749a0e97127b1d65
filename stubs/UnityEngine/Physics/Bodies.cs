// Stand-in for the Unity engine's rigid bodies, joints and effectors (Rigidbody2D, Rigidbody, HingeJoint2D, SurfaceEffector2D).
namespace UnityEngine {
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }

	internal interface IBody {
		bool moving { get; }   // its colliders are checked for new contacts
		bool free { get; }     // gravity and velocity move it
		Vector3 speed { get; set; }
	}

	public class Rigidbody2D : Component, IBody {
		static Rigidbody2D() { PhysicsWorld.Hook(); }
		RigidbodyType2D type;
		// A static body stands still: its velocity is dropped.
		public RigidbodyType2D bodyType { get { return type; } set { type = value; if (value == RigidbodyType2D.Static) velocity = Vector2.zero; } }
		// Off: its colliders are out of the physics world (no contacts, not found by OverlapPoint).
		public bool simulated { get; set; } = true;
		public Vector2 velocity { get; set; }
		public float rotation {
			get { return transform.eulerAngles.z; }
			set { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
		}
		bool IBody.moving => type != RigidbodyType2D.Static && simulated;
		bool IBody.free => type == RigidbodyType2D.Dynamic && simulated;
		Vector3 IBody.speed { get { return velocity; } set { velocity = value; } }
	}

	public class Rigidbody : Component, IBody {
		static Rigidbody() { PhysicsWorld.Hook(); }
		public Vector3 velocity { get; set; }
		bool IBody.moving => true;
		bool IBody.free => true;
		Vector3 IBody.speed { get { return velocity; } set { velocity = value; } }
	}

	// Holds nothing by itself: a hanging body is kept up by being kinematic.
	public class HingeJoint2D : Behaviour {
		public Rigidbody2D connectedBody { get; set; }
	}

	// Free bodies resting on its object's collider move at speed along its right direction.
	public class SurfaceEffector2D : Behaviour {
		public float speed { get; set; }
	}
}
