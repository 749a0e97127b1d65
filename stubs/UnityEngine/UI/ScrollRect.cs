// Stand-in for the Unity engine's UI ScrollRect (UnityEngine.UI), scrolling sideways with clamped movement.
namespace UnityEngine.UI {
	/// <summary>
	/// Its content follows a touch dragged from inside its rect, sideways only, and each frame is held
	/// within it: a content wider than the view always covers the view (Collector pushes its content far
	/// right and relies on this to bring it back).
	/// </summary>
	public class ScrollRect : Behaviour {
		public RectTransform content;
		Vector3? dragFrom;

		void LateUpdate() {
			RectTransform view = (RectTransform)transform;
			if (Input.touchCount > 0) {
				Touch touch = Input.GetTouch(0);
				Vector3 at = transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(touch.position));
				if (touch.phase == TouchPhase.Began)
					dragFrom = view.rect.Contains((Vector2)at) ? at : (Vector3?)null;
				else if (touch.phase == TouchPhase.Moved && dragFrom != null) {
					content.localPosition += new Vector3(at.x - dragFrom.Value.x, 0, 0);
					dragFrom = at;
				} else
					dragFrom = null;
			}
			float limit = Mathf.Abs(content.sizeDelta.x * content.localScale.x - view.sizeDelta.x) / 2;
			Vector3 p = content.localPosition;
			content.localPosition = new Vector3(Mathf.Clamp(p.x, -limit, limit), p.y, p.z);
		}
	}
}
