// Stand-in for the Unity engine's EventSystem, pointer event data and pointer handler interfaces (UnityEngine.EventSystems).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems {
	public interface IPointerDownHandler {
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler {
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerClickHandler {
		void OnPointerClick(PointerEventData eventData);
	}

	public class BaseEventData {
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData {
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public class EventSystem : Behaviour {
		/// <summary>The active and enabled event system, or null.</summary>
		public static EventSystem current {
			get {
				foreach (GameObject go in GameObject.all) {
					EventSystem system = go.GetComponent<EventSystem>();
					if (system != null && system.isActiveAndEnabled)
						return system;
				}
				return null;
			}
		}

		/// <summary>
		/// A UI click on target, for the host and tests: pointer down, up and click, each sent to every
		/// enabled handler on the first object, from target up its parents, that has one (Button is a
		/// click handler). Does nothing without an active EventSystem, on an inactive target or under a
		/// disabled Canvas. Returns whether any handler was reached.
		/// </summary>
		public static bool Click(GameObject target) {
			EventSystem system = current;
			if (system == null || target == null || !target.activeInHierarchy)
				return false;
			for (Transform t = target.transform; t != null; t = t.parent) {
				Canvas canvas = t.GetComponent<Canvas>();
				if (canvas != null && !canvas.enabled)
					return false;
			}
			PointerEventData data = new PointerEventData(system);
			bool reached = Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
			reached |= Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
			reached |= Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
			return reached;
		}

		GameObject pressed;
		Vector2 pressedAt;

		/// <summary>
		/// A touch on the screen reaches the topmost graphic under it: pointer down when it begins, up when
		/// it ends, and a click when it ends within the drag threshold of where it began.
		/// </summary>
		void Update() {
			if (Input.touchCount == 0 || current != this)
				return;
			Touch touch = Input.GetTouch(0);
			PointerEventData data = new PointerEventData(this);
			if (touch.phase == TouchPhase.Began) {
				pressed = Hit(touch.position);
				pressedAt = touch.position;
				Send<IPointerDownHandler>(pressed, h => h.OnPointerDown(data));
			} else if (touch.phase == TouchPhase.Ended && pressed != null) {
				GameObject target = pressed;
				pressed = null;
				Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
				if (Vector2.Distance(pressedAt, touch.position) < 10)
					Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
			}
		}

		// The last drawn (topmost) active graphic under an enabled canvas whose rect holds the screen point.
		static GameObject Hit(Vector2 screen) {
			GameObject hit = null;
			Vector3 world = Camera.main.ScreenToWorldPoint(screen);
			foreach (GameObject go in GameObject.all)
				if (go.transform.parent == null)
					Hit(go.transform, world, false, ref hit);
			return hit;
		}

		static void Hit(Transform t, Vector3 world, bool onCanvas, ref GameObject hit) {
			if (!t.gameObject.activeSelf)
				return;
			Canvas canvas = t.GetComponent<Canvas>();
			if (canvas != null) {
				if (!canvas.enabled)
					return;
				onCanvas = true;
			}
			UI.Graphic graphic = t.GetComponent<UI.Graphic>();
			if (onCanvas && graphic != null && graphic.enabled && t is RectTransform rt && rt.rect.Contains((Vector2)t.InverseTransformPoint(world)))
				hit = t.gameObject;
			foreach (Transform child in t)
				Hit(child, world, onCanvas, ref hit);
		}

		static bool Send<T>(GameObject target, Action<T> call) {
			if (target == null || !target.activeInHierarchy)
				return false;
			for (Transform t = target.transform; t != null; t = t.parent) {
				List<T> handlers = new List<T>();
				foreach (T handler in t.GetComponents<T>())
					if (!(handler is Behaviour b) || b.isActiveAndEnabled)
						handlers.Add(handler);
				if (handlers.Count == 0)
					continue;
				foreach (T handler in handlers)
					call(handler);
				return true;
			}
			return false;
		}
	}
}
