/*
 * Keeps an active flag set by activate and deactivate, logging each change.
 */
using UnityEngine;

public class InteractiveLayer : MonoBehaviour {

	bool pIsActive;

	public bool isActive(){
		return pIsActive;
	}
	public void activate(){
		pIsActive = true;
		Debug.Log("activate");

	}

	public void deactivate(){
		pIsActive = false;
		Debug.Log("deactivate");
	}
}
