using UnityEngine;

/// <summary>
/// Builds the rope downwards from this object, each node hinged to the one above. The nodes hang
/// kinematic until a cut lets the part below fall away.
/// </summary>
public class CreateRope : MonoBehaviour {

	public int nodes = 10;
	public float spacing = 0.3f;
	// keep it below half the spacing, so a falling node does not rest on the one above
	public float nodeRadius = 0.12f;
	public Sprite nodeSprite;

	void Start () {
		Rigidbody2D previous = null;
		for (int i = 0; i < nodes; i++) {
			GameObject node = new GameObject("Node" + i);
			node.layer = gameObject.layer;
			node.transform.SetParent(transform, false);
			node.transform.localPosition = new Vector3(0f, -i * spacing, 0f);

			node.AddComponent<SpriteRenderer>().sprite = nodeSprite;
			Rigidbody2D body = node.AddComponent<Rigidbody2D>();
			body.bodyType = RigidbodyType2D.Kinematic;
			node.AddComponent<CircleCollider2D>().radius = nodeRadius;
			// the first node, with no body to hold, hangs from its place in the world
			node.AddComponent<HingeJoint2D>().connectedBody = previous;
			node.AddComponent<HandlerTouchNode>().index = i;

			previous = body;
		}
	}

	public void CutTheRope(int index) {
		foreach (HandlerTouchNode node in GetComponentsInChildren<HandlerTouchNode>()) {
			if (node.index >= index) {
				node.enabled = false;
				node.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
				Destroy(node.gameObject, 1.5f);
			}
		}
	}
}
