/*
 * Drives a Spine character's one-shot "NOPE" and "YES" reactions and returns it to a looping idle
 * afterwards. Callers only switch the animation; the Complete and Start events on the animation
 * state, subscribed in Start, then restore idle and play the matching sound.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using Spine;

[RequireComponent (typeof (SkeletonAnimation))]
public class Bigor : MonoBehaviour {

	private SkeletonAnimation bigorAnim;
	/// <summary>
	/// Starts at 3 so the first YesAnimation call reaches 4 and plays at once.
	/// </summary>
	private int yesAnimationsCount = 3;

	void Awake () {
		bigorAnim = GetComponent<SkeletonAnimation> ();
		yesAnimationsCount = 3;
	}

	void Start () {
		bigorAnim.AnimationState.Complete += IdleAnimation;
		bigorAnim.AnimationState.Start += PlaySound;
	}

	public void NopeAnimation() {
		bigorAnim.loop = false;
		bigorAnim.AnimationName = "bigor-NOPE";
	}

	/// <summary>
	/// Plays YES only every fourth call after the first: 3→4 plays and resets to 0, then three
	/// calls raise it to 3 and the next reaches 4 again.
	/// </summary>
	public void YesAnimation() {
		yesAnimationsCount++;
		if (yesAnimationsCount == 4) {
			bigorAnim.loop = false;
			bigorAnim.AnimationName = "bigor-YES";
			yesAnimationsCount = 0;
		}
	}
		
	public void Fade(float value, float time) {
		DOTween.To (x => bigorAnim.skeleton.a = x, bigorAnim.skeleton.a, value, time);
	}


	private void IdleAnimation(TrackEntry entry) {
		// Only finished reactions switch back to idle, so idle's own loop completions are ignored.
		if (entry.animation.Name == "bigor-NOPE" || entry.animation.Name == "bigor-YES") {
			bigorAnim.loop = true;
			bigorAnim.AnimationName = "bigor-IDLE";
		}
	}

	private void PlaySound(TrackEntry entry) {
		if (entry.animation.Name == "bigor-NOPE") {
			SoundManager.sharedInstance.PlayFromContainerSounds ("soam_bigornope");
		} else if (entry.animation.Name == "bigor-YES") {
			SoundManager.sharedInstance.PlayFromContainerSounds ("soam_bigoryes");
		}
	}


}
