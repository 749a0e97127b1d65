/*
 * Drives one Spine character: it loops an idle animation and plays one-shot yes, nope and start
 * clips with sounds. A Complete handler returns the character to looping idle when any of those
 * three clips finishes. The fade methods tween skeleton alpha with DOTween.
 */
using Spine.Unity;
using UnityEngine;

using DG.Tweening;

public class HAS_Nella : MonoBehaviour
{
    private SkeletonAnimation nellaAnim;

    private void Awake()
    {
       nellaAnim = GetComponent<SkeletonAnimation>();
       // Complete also fires at the end of each idle loop; IdleAnimation ignores those because it
       // matches only the three one-shot names.
       nellaAnim.AnimationState.Complete += IdleAnimation;
       nellaAnim.loop = true;
       nellaAnim.AnimationName = "nella-idle";
    }

    public void NellaNopeAnim()
    {
       nellaAnim.loop = false;
       nellaAnim.AnimationName = "nella-nope";
       SoundManager.sharedInstance.PlayFromContainerSounds("hes_nella_nope");
    }

    public void NellaYesAnim()
    {
        // Whether the yes clip plays is decided by HideAndSeek. When it declines, the call does
        // nothing, and no sound plays either.
        if (HideAndSeek.sharedIstance().ShouldPlayNellaYesAnimation())
        {
            nellaAnim.loop = false;
            nellaAnim.AnimationName = "nella-yes";
            SoundManager.sharedInstance.PlayFromContainerSounds("hes_nella_yes");
        }
    }

    public void NellaStartAnim()
    {
       nellaAnim.loop = false;
       nellaAnim.AnimationName = "nella-start";
       SoundManager.sharedInstance.PlayFromContainerSounds("hes_nella_start");
    }

    public void FadeOut(float time)
    {
        // Starts from the current alpha, so a fade called mid-fade continues from wherever the
        // previous one reached.
        DOTween.To(x => nellaAnim.skeleton.A = x, nellaAnim.skeleton.A, 0, time);
    }

     public void FadeIn(float time)
    {
        DOTween.To(x => nellaAnim.skeleton.A = x, nellaAnim.skeleton.A, 1, time);
    }

    void IdleAnimation(Spine.TrackEntry entry)
    {
        if(entry.Animation.Name == "nella-yes" || entry.Animation.Name == "nella-nope" || entry.Animation.Name == "nella-start")
        {
            nellaAnim.loop = true;
            nellaAnim.AnimationName = "nella-idle";
        }
    }
}
