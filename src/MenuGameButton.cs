using UnityEngine;

/// <summary>
/// Holds no behaviour. It only tags game buttons in the scene.
/// </summary>
public class MenuGameButton : MonoBehaviour {


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		
	}
}
