// Stand-in for the Unity engine's UI Selectable and Button (UnityEngine.UI).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class Selectable : Behaviour {
		public bool interactable = true;
	}

	/// <summary>A click (EventSystem.Click) invokes onClick while the button is interactable.</summary>
	public class Button : Selectable, IPointerClickHandler {
		public UnityEvent onClick { get; } = new UnityEvent();

		public void OnPointerClick(PointerEventData eventData) {
			if (interactable)
				onClick.Invoke();
		}
	}
}
