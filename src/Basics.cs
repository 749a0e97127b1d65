/*
 * Moves two cubes by a relative offset and back forever in yoyo loops, one through the DOMove
 * shortcut and one through a generic getter/setter tween.
 */
using DG.Tweening;
using UnityEngine;

public class Basics : MonoBehaviour {

	public Transform cubeA;
	public Transform cubeB;

	// Use this for initialization
	void Start () {
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

		cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative()
			.SetLoops(-1, LoopType.Yoyo);

		DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1)
			.SetRelative()
			.SetLoops(-1, LoopType.Yoyo);
	}

}
