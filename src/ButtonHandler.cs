using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// UI button driven from code: actions added here run when the object is pressed (down) and
/// clicked (released over it).
/// </summary>
public class ButtonHandler : MonoBehaviour, IPointerClickHandler, IPointerDownHandler {

	private Action clickActions;
	private Action downActions;

	public void AddActionButton(Action action){
		clickActions += action;
	}

	public void AddActionOnDownButton(Action action){
		downActions += action;
	}

	public void OnPointerClick(PointerEventData eventData){
		if (clickActions != null)
			clickActions();
	}

	public void OnPointerDown(PointerEventData eventData){
		if (downActions != null)
			downActions();
	}
}
