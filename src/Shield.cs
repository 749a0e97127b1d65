/*
 * Scores a vegetable the first time it hits the shield, then freezes it in place three seconds
 * later.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Shield : MonoBehaviour
{
	private void OnCollisionEnter2D(Collision2D coll)
	{
		// collisionDetection marks a vegetable as scored, so bounces and later contacts are
		// ignored; integer Random.Range(1, 3) yields 1 or 2 for the sound name.
		if (coll.collider.name.Contains("Vegetable") && !coll.collider.GetComponent<Vegetable>().collisionDetection)
		{
			SoundManager.sharedInstance.PlayFromContainerSounds("wns_vegfall" + UnityEngine.Random.Range(1, 3), false);
			coll.collider.GetComponent<Vegetable>().collisionDetection = true;
			coll.collider.GetComponentInChildren<ParticleSystem>().Stop();
			WillowNeedsSupport.sharedIstance().Score(base.gameObject);
			coll.collider.GetComponent<Vegetable>().SetTouchEnabled(false);
			Sequence sequence = DOTween.Sequence();
			TweenSettingsExtensions.AppendInterval(sequence, 3f);
			TweenSettingsExtensions.AppendCallback(sequence, delegate
			{
				coll.collider.attachedRigidbody.bodyType = RigidbodyType2D.Static;
				coll.collider.GetComponent<Vegetable>().enabled = false;
			});
		}
	}
}
