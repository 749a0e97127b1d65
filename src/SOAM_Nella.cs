/*
 * Drives a Spine character's happy and nope reactions, then returns it to a looping idle.
 * Reactions are set by callers; the Complete and Start events, subscribed in Start, switch back to
 * idle once a reaction ends and play its sound as it begins.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using Spine;

public class SOAM_Nella : MonoBehaviour {

	private SkeletonAnimation nellaAnim;

	void Awake () {
		nellaAnim = GetComponent<SkeletonAnimation> ();
	}

	void Start () {
		nellaAnim.AnimationState.Complete += IdleAnimation;
		nellaAnim.AnimationState.Start += PlaySound;
	}


	public void NellaHappyAnim() {
        // Unlike the nope reaction, happy plays only when the shared ShapeObjectsAreMixed instance
        // allows it.
        if (ShapeObjectsAreMixed.sharedIstance().ShouldPlayNellaYesAnimation())
        {
            nellaAnim.loop = false;
            nellaAnim.AnimationName = "nella-happy";
        }
	}

	public void NellaNopeAnim() {
		nellaAnim.loop = false;
		nellaAnim.AnimationName = "nella-nope";
	}

	public void Fade(float value, float time) {
		// Tweens the skeleton's alpha from its current value to the target.
		DOTween.To (x => nellaAnim.skeleton.a = x, nellaAnim.skeleton.a, value, time);
	}

	private void IdleAnimation(TrackEntry entry) {
		// Idle completions match neither name, so the looping idle keeps running.
		if (entry.animation.Name == "nella-nope" || entry.animation.Name == "nella-happy") {
			nellaAnim.loop = true;
			nellaAnim.AnimationName = "nella-idle";
		}
	}

	private void PlaySound(TrackEntry entry) {
		if (entry.animation.Name == "nella-nope") {
			SoundManager.sharedInstance.PlayFromContainerSounds ("soam_nella_nope");
		} else if (entry.animation.Name == "nella-happy") {
			SoundManager.sharedInstance.PlayFromContainerSounds ("soam_nella_yes");
		}
	}



}
