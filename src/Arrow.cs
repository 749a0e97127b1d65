/*
 * Plays the arrow clip on start and flies the arrow toward a target with DOTween: a slight tilt, a
 * linear slide that ends short of the target, then a brief horizontal squash and a suction sound.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class Arrow : MonoBehaviour {
	private TrailRenderer trail;
	private Animator arrowAnimator;

	void Start() {
		trail = GetComponentInChildren<TrailRenderer>();
		arrowAnimator = GetComponent<Animator>();
		ArrowAnim();
	}

	public void ArrowAnim() {
		arrowAnimator.Play("Arrow-Clip");
	}

	public void MoveArrow(Vector3 destination) {
		Vector2 moveOffset = destination - transform.position;

		moveOffset.Normalize();
		moveOffset *= Vector2.Distance(transform.position, destination);
		// The slide ends short of the target by 80% of the collider width: a target 10 units right
		// with a 1-unit-wide collider gives x = 9.2, which the move below covers in 0.92 s.
		moveOffset.x -= GetComponent<Collider2D>().bounds.size.x *0.8f;
		
		var direction = destination - transform.position;
		direction.Normalize();
		var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		transform.DORotate(Quaternion.Euler(0, 0, angle*0.2f).eulerAngles, 1f).SetEase(Ease.OutSine);
		transform.DOBlendableMoveBy(moveOffset, moveOffset.x/10f).SetEase(Ease.Linear).OnComplete(
			() => {
				transform.DOKill();
				transform.DOScaleX(transform.localScale.x* 0.90f, 0.2f).SetEase(Ease.OutSine).SetLoops(2, LoopType.Yoyo);
				SoundManager.sharedInstance.PlayFromContainerSounds("bgl_arrowsuction", false);
			}
		);
	}
}
