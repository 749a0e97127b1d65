/*
 * Animates a bird sprite that drifts idly and carries a color that other code sets and reads back.
 * It can fly into a house while squashing, fading and shrinking away, and it plays yes and nope
 * Animator clips.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(SpriteRenderer))]
public class Bird : MonoBehaviour {
	private SpriteRenderer spriteRenderer;
	private Animator anim;

	void Awake() {
		spriteRenderer = GetComponent<SpriteRenderer>();
		anim = GetComponent<Animator>();
	}

	void Start() {
		// The two blendable yoyo tweens have periods of 1 s and 1.2 s, so their sum traces a
		// drifting path that does not quickly repeat.
		transform.DOBlendableMoveBy(new Vector3(0.5f, 0, 0), 1).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
		transform.DOBlendableMoveBy(new Vector3(0, 0.5f, 0), 1.2f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
	}

	public void SetColorBird(Color color) {
		spriteRenderer.color = color;
		spriteRenderer.material.SetColor("_Color", color);
	}

	public Color GetColorBird() {
		return spriteRenderer.material.GetColor("_Color");
	}

	public void BirdToHouse(Vector3 housePosition) {
		var scale = transform.localScale;
		transform.DOScaleX(scale.x * 0.9f, 0.2f);
		transform.DOScaleY(scale.y * 1.1f, 0.2f).OnComplete(
			() => {
				transform.DOScale(scale, 0.5f);
			}
		);
		Vector2 moveOffset = housePosition - transform.position;
		moveOffset.Normalize();
		moveOffset *= Vector2.Distance(transform.position, housePosition);
		transform.DOBlendableMoveBy(moveOffset, 2);

		var sequence = DOTween.Sequence();
		// The one-second delay makes the fade and shrink end at 2 s, together with the flight.
		sequence.AppendInterval(1);
		sequence.Append(spriteRenderer.DOFade(0, 1));
		sequence.Join(transform.DOScale(0, 1));

		SoundManager.sharedInstance.PlayFromContainerSounds("bgl_birdtweet", false);
	}

	public void BirdYesAnim() {
		anim.Play("bird-yes");
	}

	public void BirdNopeAnim() {
		anim.Play("bird-nope");
	}
}
