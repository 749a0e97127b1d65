/*
 * Drives a Spine character that idles in a loop and plays one-shot yes or nope reactions. When a
 * reaction completes the character returns to the idle loop, and when a reaction starts its
 * matching sound plays. FadeIn and FadeOut tween the skeleton's alpha from its current value.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class WNS_Nella : MonoBehaviour
{
	private SkeletonAnimation nellaAnim;

	private void Awake()
	{
		this.nellaAnim = base.GetComponent<SkeletonAnimation>();
	}

	private void Start()
	{
		this.nellaAnim.AnimationState.Complete += new AnimationState.TrackEntryDelegate(this.IdleAnimation);
		this.nellaAnim.AnimationState.Start += new AnimationState.TrackEntryDelegate(this.PlaySound);
		this.nellaAnim.loop = true;
		this.nellaAnim.AnimationName = "nella-idle";
	}

	public void NellaNopeAnim()
	{
		this.nellaAnim.loop = false;
		this.nellaAnim.AnimationName = "nella-nope";
	}

	public void NellaYesAnim()
	{
		// The yes reaction plays only when the game allows it; nope always plays.
		if (WillowNeedsSupport.sharedIstance().ShouldPlayNellaYesAnimation())
		{
			this.nellaAnim.loop = false;
			this.nellaAnim.AnimationName = "nella-yes";
		}
	}

	public void FadeOut(float time)
	{
		DOTween.To(delegate(float x)
		{
			this.nellaAnim.skeleton.a = x;
		}, this.nellaAnim.skeleton.a, 0f, time);
	}

	public void FadeIn(float time)
	{
		DOTween.To(delegate(float x)
		{
			this.nellaAnim.skeleton.a = x;
		}, this.nellaAnim.skeleton.a, 1f, time);
	}

	private void IdleAnimation(TrackEntry entry)
	{
		// Completions of the looping idle animation are ignored here.
		if (entry.animation.Name == "nella-yes" || entry.animation.Name == "nella-nope")
		{
			this.nellaAnim.loop = true;
			this.nellaAnim.AnimationName = "nella-idle";
		}
	}

	private void PlaySound(TrackEntry entry)
	{
		if (entry.animation.Name == "nella-nope")
		{
			SoundManager.sharedInstance.PlayFromContainerSounds("wns_nella_nope", false);
		}
		else if (entry.animation.Name == "nella-yes")
		{
			SoundManager.sharedInstance.PlayFromContainerSounds("wns_nella_yes", false);
		}
	}
}
