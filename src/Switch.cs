using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// On/off control of the settings page. Its children "On" and "Off" show the state; a click
/// flips it and invokes onSwitch (wired to the page's callback, which flips the stored setting).
/// </summary>
public class Switch : MonoBehaviour, IPointerClickHandler {

	public UnityEvent onSwitch = new UnityEvent();

	private bool isOn;

	public void SetEnabled(bool state){
		isOn = state;
		// Transform.Find also sees inactive children.
		Transform on = transform.Find("On");
		Transform off = transform.Find("Off");
		if (on)
			on.gameObject.SetActive(state);
		if (off)
			off.gameObject.SetActive(!state);
	}

	public void OnPointerClick(PointerEventData eventData){
		SetEnabled(!isOn);
		onSwitch.Invoke();
	}
}
