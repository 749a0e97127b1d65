using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RectMoviment : MonoBehaviour {

	public Transform rect;



	// Use this for initialization
	void Start () {
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

		// SetRelative makes (100,100) an offset from the current position, and the Yoyo loops move
		// back and forth forever.
		rect.DOMove( new Vector2 (100,100),1f).SetRelative(true).SetLoops(-1, LoopType.Yoyo);


	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
