using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Has no behaviour of its own, since both Unity callbacks are empty.
/// </summary>
public class Comics : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
