// Stand-in for the Unity engine's Mesh (vertices only) and MeshFilter.
namespace UnityEngine {
	public class Mesh : Object {
		internal Vector3[] points = new Vector3[0];
		internal MeshFilter owner;

		public Vector3[] vertices {
			get { return (Vector3[])points.Clone(); }
			set { points = (Vector3[])value.Clone(); }
		}

		public void MarkDynamic() { }
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;

		/// <summary>As in the engine, the first read replaces sharedMesh with this filter's own copy.</summary>
		public Mesh mesh {
			get {
				if (sharedMesh == null || sharedMesh.owner != this)
					sharedMesh = new Mesh { owner = this, points = sharedMesh != null ? sharedMesh.points : new Vector3[0] };
				return sharedMesh;
			}
		}
	}
}
