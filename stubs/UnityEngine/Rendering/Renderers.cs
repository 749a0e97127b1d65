// Stand-in for the Unity engine's renderers: Renderer, SpriteRenderer, MeshRenderer, LineRenderer, TrailRenderer, ParticleSystemRenderer.
namespace UnityEngine {
	public class Renderer : Component {
		public bool enabled = true;
		public int sortingOrder;
		Material shared;

		/// <summary>As in the engine, the first read gives this renderer its own copy of its material,
		/// so a clone of a prefab does not share it.</summary>
		public Material material {
			get {
				if (shared == null || shared.owner != this)
					shared = new Material(shared) { owner = this };
				return shared;
			}
		}
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
		/// <summary>The sprite's size in world units.</summary>
		public Vector2 size { get { return sprite != null ? (Vector2)sprite.bounds.size : Vector2.zero; } }
	}

	public class MeshRenderer : Renderer {
	}

	public class TrailRenderer : Renderer {
	}

	public class ParticleSystemRenderer : Renderer {
	}

	public class LineRenderer : Renderer {
		Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
	}
}
