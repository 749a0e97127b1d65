/*
 * Drives the Willow Spine character: it loops an idle clip, plays one-shot yes or no clips on
 * request, and tweens the skeleton's alpha to fade in or out. Start hooks a completion handler
 * that returns to the looping idle after either one-shot finishes, so Awake must find the
 * SkeletonAnimation before Start subscribes.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using DG.Tweening;

public class WNS_Willow : MonoBehaviour {

    private SkeletonAnimation willowAnim;

    // Use this for initialization
    void Awake () {
        willowAnim = GetComponent<SkeletonAnimation> ();
    }

    void Start() {
        willowAnim.AnimationState.Complete += IdleAnimation;
        willowAnim.loop = true;
        willowAnim.AnimationName = "willow_idle";
    }
    public void WillowNopeAnim() {
        willowAnim.loop = false;
        willowAnim.AnimationName = "willow_nope";
    }
    public void WillowYesAnim()
    {
        willowAnim.loop = false;
        willowAnim.AnimationName = "willow_yes";
    }

    public void FadeOut(float time)
    {
        DOTween.To(
                (float x) => willowAnim.skeleton.a = x,
                willowAnim.skeleton.a,
                0,
                time
            );
    }
    public void FadeIn(float time)
    {
        DOTween.To(
                (float x) => willowAnim.skeleton.a = x,
                willowAnim.skeleton.a,
                1,
                time
            );
    }

    private void IdleAnimation(TrackEntry entry)
    {
        // Only the two one-shot clips trigger the return; completions of the looping idle itself
        // are ignored.
        if(entry.animation.Name == "willow_yes" || entry.animation.Name == "willow_nope")
        {
            willowAnim.loop = true;
            willowAnim.AnimationName = "willow_idle";
        }
    }
}
