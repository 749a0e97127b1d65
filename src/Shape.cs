/*
 * A draggable shape that, outside the tutorial, destroys itself after a fixed lifetime unless
 * grabbed first, and sweeps a shine effect at random intervals. While the shared
 * ShapeObjectsAreMixed instance is active, touches that hit this collider freeze its physics and
 * drag it, and releasing hands the shape to CheckMove. Afterwards it either dissolves (fade then
 * destroy, optionally with particles and sound) or snaps to a goal position. SetShapePath drives
 * its looping movement along a path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

[RequireComponent (typeof(Rigidbody2D))]
[RequireComponent (typeof (Collider2D))]
[RequireComponent(typeof(SpriteRenderer))]
public class Shape : TouchableObject {

	[HideInInspector]
	public int index;

	/// <summary>
	/// Lifetime in seconds before the shape destroys itself outside the tutorial.
	/// </summary>
	public const float DURATION = 15.0f;
	private Sequence kill;

	private Material material;
	private GameObject dissolveShapeParticleEffect;

	protected override void Start () {
		if (Engine.actualGameMode != Engine.GameMode.TUTORIAL) {
			kill = DOTween.Sequence ();
			kill.AppendInterval (DURATION);
			kill.AppendCallback (() => {
				Destroy (gameObject);
			});
		}
		material = GetComponent<SpriteRenderer> ().material;
		dissolveShapeParticleEffect = GameObject.Find ("DissolveShapeParticleEffect");
		StartCoroutine (Shine ());
	}

	private IEnumerator Shine() {
		while (true) {
			// The integer overload of Random.Range excludes its maximum, so the wait is 3, 4 or 5
			// seconds.
			yield return new WaitForSeconds (UnityEngine.Random.Range (3, 6));
			float shinePos = 0;
			// shinePos is never changed, so each sweep runs _ShineLocation from 0 to 1 over one
			// second.
			DOTween.To(() => shinePos , x => material.SetFloat("_ShineLocation", x), 1, 1);
		}
	}

	protected override bool OnTouchBegan(Vector3 touchPosition) {
		if (!ShapeObjectsAreMixed.sharedIstance ().isActive ()) {
			return false;
		}
		Vector3 worldPos = Camera.main.ScreenToWorldPoint (touchPosition);
		// The grab counts only if the collider found at the touch point is this shape's own.
		if (GetComponent<Collider2D>() == Physics2D.OverlapPoint (new Vector2 (worldPos.x, worldPos.y))) {
			// Making the body static stops physics from moving the shape while it is dragged.
			GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Static;
			// A grabbed shape no longer expires.
			kill.Kill ();
			if (Engine.actualGameMode == Engine.GameMode.TUTORIAL) {
				ShapeObjectsAreMixed.sharedIstance ().tutorialHand.GetComponent<TutorialHand> ().Reset ();
			}
			// Keeps the grab point's distance from the shape's center so the shape does not jump
			// to the finger.
			offset = transform.position - Camera.main.ScreenToWorldPoint (touchPosition);
			return true;
		}
		return false;
	}

	protected override void OnTouchMoved (Vector3 touchPosition) {
		if (!ShapeObjectsAreMixed.sharedIstance ().isActive ()) {
			return;
		}
		Vector2 point = Camera.main.ScreenToWorldPoint (touchPosition);
		transform.position = point + offset;
	}

	protected override void OnTouchEnded (Vector3 touchPosition) {

		if (!ShapeObjectsAreMixed.sharedIstance ().isActive ()) {
			return;
		}

		ShapeObjectsAreMixed.sharedIstance ().CheckMove (this);
		if (Engine.actualGameMode != Engine.GameMode.TUTORIAL) {
			activeTouch = false;
		}
	}

	public void SetShapePath(Vector3[] path) {
		// Loops the full path every 10 seconds at constant speed, restarting from the first point
		// each time.
		transform.DOPath(path, 10.0f, PathType.CatmullRom, PathMode.Full3D, 10, null).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
	}

	public void DissolveShapeWithParticleEffect() {

		dissolveShapeParticleEffect.transform.position = transform.position;
		dissolveShapeParticleEffect.GetComponent<ParticleSystem> ().Play ();
		SoundManager.sharedInstance.PlayFromContainerSounds ("soam_disappear");

		DissolveShape ();
	}

	public void DissolveShape() {
		// Touch is disabled first so the shape cannot be grabbed during its 0.2-second fade.
		SetTouchEnabled (false);
		Sequence fade = DOTween.Sequence ();
		fade.Append (GetComponent<SpriteRenderer> ().DOFade (0.0f, 0.2f).SetEase (Ease.OutSine));
		fade.AppendCallback (() => {
			Destroy (gameObject);
		});
	}

	public void MoveToGoal(Vector3 position) {
		SoundManager.sharedInstance.PlayFromContainerSounds ("soam_clack");
		transform.DOMove (position, 0.2f).SetEase (Ease.OutSine);
	}

}
