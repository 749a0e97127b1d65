/*
 * Drives a Spine skeleton through aim, nope, yes and idle states, with matching sounds. Callers
 * start the aim or nope state, and the Complete handler registered in Start chains aim into yes,
 * and yes or nope back into a looping idle. The fade methods tween the skeleton alpha from its
 * current value.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using DG.Tweening.Core;
using DG.Tweening;

[RequireComponent(typeof(SkeletonAnimation))]
public class BGL_Nella : MonoBehaviour {
	private SkeletonAnimation nellaAnim;

	void Awake() {
		nellaAnim = GetComponent<SkeletonAnimation>();
	}

	void Start() {
		nellaAnim.AnimationState.Complete += IdleAnimation;
	}

	public void BowShootingAnimation() {
		// Looping is turned off so the aim plays once and its Complete event moves on to the yes
		// animation.
		nellaAnim.loop = false;
		nellaAnim.AnimationName = "nella-aim";
		SoundManager.sharedInstance.PlayFromContainerSounds("bgl_arrowcharge", false);
		// The launch sound fires one second after the charge sound, and the yes sound one second
		// after that.
		DOTween.Sequence().AppendInterval(1f).AppendCallback(
			() => {
				SoundManager.sharedInstance.PlayFromContainerSounds("bgl_arrowlaunch", false);
			}).AppendInterval(1f).AppendCallback(
				() => {
					SoundManager.sharedInstance.PlayFromContainerSounds("bgl_nella_yes", false);
				}		
			);
	}

	public void NellaNopeAnimation() {
		nellaAnim.AnimationName = "nella-nope";
		SoundManager.sharedInstance.PlayFromContainerSounds("bgl_arrowcharge", false);
        SoundManager.sharedInstance.PlayFromContainerSounds("bgl_birdtweet3", false);
        SoundManager.sharedInstance.PlayFromContainerSounds("bgl_nella_nope", false);
	}

	public void NellaIdleAnimation() {
		nellaAnim.loop = true;
		nellaAnim.AnimationName = "nella-idle";
	}

	public void FadeOut(float time) {
		DOTween.To(x => nellaAnim.skeleton.a = x, nellaAnim.skeleton.a, 0, time);
	}

	public void FadeIn(float time) {
		DOTween.To(x => nellaAnim.skeleton.a = x, nellaAnim.skeleton.a, 1, time);
	}

	private void IdleAnimation(TrackEntry entry) {
		if (entry.animation.Name == "nella-aim") {
			nellaAnim.AnimationName = "nella-yes";
		} else if (entry.animation.Name == "nella-nope") {
			nellaAnim.AnimationName = "nella-idle";
		} else if (entry.animation.Name == "nella-yes") {
			// Looping is turned back on here because the aim turned it off before this chain
			// started.
			nellaAnim.loop = true;
			nellaAnim.AnimationName = "nella-idle";
		}
	}
}
