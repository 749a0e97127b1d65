/*
 * While Editable is true, each frame overwrites mesh vertices 5, 50, 70 and 120 with the positions
 * of four point objects and recalculates normals. Each point's world X and Y become the vertex's X
 * and Z, with Y set to 0. The mesh needs at least 121 vertices.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]

public class PlaneMeshDeformation : MonoBehaviour {

    public bool Editable = false;

    public GameObject point1 = null;
    public GameObject point2 = null;
    public GameObject point3 = null;
    public GameObject point4 = null;

    MeshFilter meshFilter;

    // Use this for initialization
    void Start () {
        meshFilter = GetComponent<MeshFilter>();
    }
	
	// Update is called once per frame
	void Update () {
        if (Editable) {
            // Reading meshFilter.mesh gives this renderer its own mesh instance, so the shared
            // asset is not edited.
            meshFilter.mesh.MarkDynamic();

            Vector3[] vertices = meshFilter.mesh.vertices;

            vertices[5] = new Vector3(point1.transform.position.x, 0, point1.transform.position.y);
            vertices[50] = new Vector3(point2.transform.position.x, 0, point2.transform.position.y);
            vertices[70] = new Vector3(point3.transform.position.x, 0, point3.transform.position.y);
            vertices[120] = new Vector3(point4.transform.position.x, 0, point4.transform.position.y);

            meshFilter.mesh.vertices = vertices;
            meshFilter.mesh.RecalculateNormals();
        }
	}
}
