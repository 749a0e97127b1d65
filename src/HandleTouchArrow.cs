using UnityEngine;

public class HandleTouchArrow : MonoBehaviour {

	LineRenderer line;
	// Use this for initialization
	void Start () {
		line = GetComponentInChildren<LineRenderer>();
		// Both ends start at the line's origin, so the line begins with zero length.
		line.SetPosition(0, line.transform.position);
		line.SetPosition(1, line.transform.position);

	}
	
	// Update is called once per frame
	void Update () {

	}

	void LineRendererUpdate()
	{
		Vector3 screenTocam = Input.mousePosition;
		screenTocam.z = 10;
        line.SetPosition(1, Camera.main.ScreenToWorldPoint(screenTocam));
	}
}
