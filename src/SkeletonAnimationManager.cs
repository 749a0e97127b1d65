/*
 * Drives the Spine SkeletonAnimation on the same GameObject, cached in Awake. RunAnimation sets
 * looping before it switches the clip, OnCompleteCallBack adds a completion handler, and Fade
 * tweens the skeleton's alpha.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using Spine;

public class SkeletonAnimationManager : MonoBehaviour {

    private SkeletonAnimation skeletonAnimation;

	// Use this for initialization
	void Awake () {

        skeletonAnimation = GetComponent<SkeletonAnimation>();
	}

    public void RunAnimation (string name, bool loop = false)
    {
        skeletonAnimation.loop = loop;
        skeletonAnimation.AnimationName = name;
    }

    public void OnCompleteCallBack(Spine.AnimationState.TrackEntryDelegate action)
    {
        // Each call adds another subscriber, and nothing here removes one, so calling it
        // repeatedly fires the action repeatedly.
        skeletonAnimation.AnimationState.Complete += action;
    }

    public void Fade(float value, float time)
    {
        DOTween.To(x =>
        {
            skeletonAnimation.skeleton.a = x;
        }, skeletonAnimation.skeleton.a, value, time);
    }
}
