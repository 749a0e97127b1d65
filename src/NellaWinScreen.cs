/*
 * Restarts the Spine clip "animation" looping; the name is cleared first so setting it is never a
 * repeat of the current value.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using DG.Tweening;


public class NellaWinScreen : MonoBehaviour {

	private SkeletonAnimation nellaAnim;
	// nella animation

	// Use this for initialization
	void Awake () {
		nellaAnim = GetComponent<SkeletonAnimation> ();
	}

	public void NellaWinScreenAnimation(){
		nellaAnim.AnimationName = string.Empty;
		nellaAnim.loop = true;
		nellaAnim.AnimationName = "animation";
	}

}
