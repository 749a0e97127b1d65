using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Spine;

public class IGH_Nella : MonoBehaviour {

	private SkeletonAnimation nellaAnim;

	void Awake () {
		nellaAnim = GetComponent<SkeletonAnimation> ();
	}

	void Start () {
		// After a one-shot yes or nope finishes, return to looping idle.
		nellaAnim.AnimationState.Complete += IdleAnimation;
		// Sound is tied to the animation start, so a skipped yes animation stays silent.
		nellaAnim.AnimationState.Start += PlaySound;
		nellaAnim.loop = true;
		nellaAnim.AnimationName = "nella-idle";
	}

	public void NellaYesAnim() {
		// Yes plays only when ImpkinsGHungry allows it; otherwise the current animation continues.
		if (ImpkinsGHungry.sharedIstance().ShouldPlayNellaYesAnimation()) {
			nellaAnim.loop = false;
			nellaAnim.AnimationName = "nella-yes";
		}
	}

	public void NellaNopeAnim() {
		nellaAnim.loop = false;
		nellaAnim.AnimationName = "nella-nope";
	}

	public void Fade(float value, float time) {
		DOTween.To (x => nellaAnim.skeleton.a = x, nellaAnim.skeleton.a, value, time);
	}

	private void IdleAnimation(TrackEntry entry) {
		if (entry.animation.Name == "nella-nope" || entry.animation.Name == "nella-yes") {
			nellaAnim.loop = true;
			nellaAnim.AnimationName = "nella-idle";
		}
	}

	private void PlaySound(TrackEntry entry) {
		if (entry.animation.Name == "nella-nope") {
			SoundManager.sharedInstance.PlayFromContainerSounds ("igh_nella_nope");
		} else if (entry.animation.Name == "nella-yes") {
			SoundManager.sharedInstance.PlayFromContainerSounds ("igh_nella_yes");
		}
	}
}
