/*
 * Fades a goal sprite out while enlarging it, or fades it in from fully transparent.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent (typeof(SpriteRenderer))]
public class Goal : MonoBehaviour {

	[HideInInspector]
	public int index;

	public void GoalFadeOut() {
		Sequence fadeOut = DOTween.Sequence ();
		fadeOut.Append (GetComponent<SpriteRenderer> ().DOFade (0.0f, 0.5f).SetEase (Ease.OutSine));
		// Join runs the scale-up alongside the fade, adding 1 to x and y over the same 0.5
		// seconds.
		fadeOut.Join (transform.DOBlendableScaleBy (new Vector3(1,1,0), 0.5f));
	}

	public void GoalFadeIn() {
		Color color = GetComponent<SpriteRenderer> ().color;
		// Alpha is zeroed first so the fade-in always starts from invisible.
		color.a = 0;
		GetComponent<SpriteRenderer> ().color = color;

		GetComponent<SpriteRenderer> ().DOFade (1f, 0.4f).SetEase (Ease.OutSine);
	}

}
