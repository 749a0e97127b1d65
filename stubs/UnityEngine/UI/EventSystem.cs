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

		static bool Send<T>(GameObject target, Action<T> call) {
			if (!target.activeInHierarchy)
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
