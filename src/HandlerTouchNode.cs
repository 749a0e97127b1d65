/*
 * Lets a touch cut a rope at this node. When a first-finger touch begins, and the collider that
 * Physics2D finds at that world point is this node's circle collider, the node disables its hinge
 * and the parent CreateRope cuts at index.
 */
using UnityEngine;

[RequireComponent(typeof(HingeJoint2D))]
[RequireComponent(typeof(Collider2D))]

public class HandlerTouchNode : MonoBehaviour {

	[HideInInspector]
	public int index;
	private Collider2D colliderRope;

	// Use this for initialization
	void Start () {
		colliderRope = GetComponent<CircleCollider2D>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began){
			HandleTouch();
		}
	}

	void HandleClick(){
		Vector3 mousePosition = Input.mousePosition;
		mousePosition.z = 10;
		if(colliderRope.bounds.Contains(Camera.main.ScreenToWorldPoint(mousePosition))){
			GetComponent<HingeJoint2D>().enabled = false;
			GetComponentInParent<CreateRope>().CutTheRope(index);
		}
	}

	void HandleTouch(){
		Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
		Vector2 touchPos = new Vector2(wp.x, wp.y);

		// OverlapPoint returns a single collider, so a node lying under another collider is not
		// cut.
		if(colliderRope == Physics2D.OverlapPoint(touchPos)){
			GetComponent<HingeJoint2D>().enabled = false;
			GetComponentInParent<CreateRope>().CutTheRope(index);
		}
	}

}
