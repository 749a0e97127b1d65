/*
 * Grows a plant through sprite phases and grows a vegetable on it that the player later drags
 * away. ReloadPlant picks a vegetable prefab, resets the sprite and swings the label, and in
 * tutorial mode may start PotionTutorial or Life at once. Life steps through five phases, shows
 * the vegetable from the third phase on and makes it touchable on the last. The static growTime
 * and vegLifeTime set the pacing for every plant. Vegetable calls Life on a watering-can hit and
 * ReloadPlant when its vegetable is picked up, and isLife keeps growth from being started twice.
 */
using System;
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class Plant : MonoBehaviour
{
	public Sprite[] plantPhase;

	/// <summary>
	/// Static, so shared by all plants; Life waits growTime divided by five per phase and, outside
	/// the tutorial, vegLifeTime before a ripe vegetable fades.
	/// </summary>
	[HideInInspector]
	public static float growTime;

	[HideInInspector]
	public static float vegLifeTime;

	public GameObject[] vegPrefabs;

	/// <summary>
	/// Set while Life runs; Vegetable starts growth from a watering-can hit only while this is
	/// false.
	/// </summary>
	public bool isLife;

	private SpriteRenderer plantSprite;

	private SpriteRenderer labelSprite;

	private GameObject vegetable;

	private GameObject vegetableDisappearParticleSystem;

	private const int totalPhase = 5;

	private void Start()
	{
		this.plantSprite = base.GetComponent<SpriteRenderer>();
		this.vegetableDisappearParticleSystem = GameObject.Find("VegetableDisappearParticleSystem");
		// The label is found by its object name among the child renderers; if several match, the
		// last one wins.
		SpriteRenderer[] renderers = base.gameObject.GetComponentsInChildren<SpriteRenderer>();
		for (int i = 0; i < renderers.Length; i++)
		{
			SpriteRenderer spriteRenderer = renderers[i];
			if (spriteRenderer.name == "wns-potionlabel")
			{
				this.labelSprite = spriteRenderer;
			}
		}
		// Both sprites start transparent; only the plant fades in here, and the label becomes
		// visible when ReloadPlant sets its alpha to 1.
		Color color = this.plantSprite.color;
		color.a = 0f;
		this.plantSprite.color = color;
		color = this.labelSprite.color;
		color.a = 0f;
		this.labelSprite.color = color;
		if (this.plantSprite.color.a < 1f)
		{
			ShortcutExtensions43.DOFade(this.plantSprite, 1f, 0.2f);
		}
		// In the tutorial no watering is needed for the first vegetable, so one is spawned at
		// once.
		if (Engine.actualGameMode == Engine.GameMode.TUTORIAL)
		{
			this.ReloadPlant();
		}
	}

	public IEnumerator PotionTutorial()
	{
		GameObject tutorialHand = WillowNeedsSupport.sharedIstance().tutorialHand;
		GameObject potion = GameObject.Find("Watering-can");
		// Orders are relative to this base so the focused objects draw above the rest: label 1,
		// parent 2, plant 3, can, water and vegetable 5, hand 6.
		int sortingOrder = 1;
		tutorialHand.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder + 5;
		potion.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder + 4;
		potion.GetComponent<WateringCan>().water.GetComponent<ParticleSystemRenderer>().sortingOrder = sortingOrder + 4;
		this.vegetable.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder + 4;
		base.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder + 2;
		this.labelSprite.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
		base.transform.parent.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder + 1;
		// Pauses of 1, 1 and 0.5 seconds let the can fade in and the hand start moving before the
		// game is activated for input.
		yield return new WaitForSeconds(1f);
		potion.GetComponent<WateringCan>().FadeIn();
		potion.transform.Find("RipeParticleEffectTutorial").GetComponent<ParticleSystem>().Play();
		yield return new WaitForSeconds(1f);
		tutorialHand.transform.position = potion.transform.position;
		tutorialHand.GetComponent<TutorialHand>().StartSplineMovement(base.transform.position);
		GameObject.Find("BagSeedTutorial").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.4f);
		yield return new WaitForSeconds(0.5f);
		WillowNeedsSupport.sharedIstance().activate();
		yield break;
	}

	public IEnumerator Life()
	{
		this.isLife = true;
		TweenSettingsExtensions.SetEase<Tweener>(ShortcutExtensions.DORotate(this.labelSprite.transform, new Vector3(0f, 0f, -110f), 1f, RotateMode.Fast), Ease.InBack);
		// Moving the label up to the plant's parent keeps it out of the plant's scale pulses
		// below.
		this.labelSprite.transform.parent = base.transform.parent;
		if (Engine.actualGameMode == Engine.GameMode.TUTORIAL)
		{
			// With growTime 4, each of the five phases waits 0.8 s, so the vegetable is ripe after
			// about 4 s.
			Plant.growTime = 4f;
		}
		for (int i = 0; i < totalPhase; i++)
		{
			SoundManager.sharedInstance.PlayFromContainerSounds("wns_plantgrow", false);
			float originalScaleGrow = base.transform.localScale.y;
			// Each phase pulses the plant's height to 110% over 0.2 s and back to the height read
			// at the start of that phase.
			TweenSettingsExtensions.OnComplete<Tweener>(ShortcutExtensions.DOScaleY(base.transform, originalScaleGrow * 1.1f, 0.2f), delegate
			{
				ShortcutExtensions.DOScaleY(base.transform, originalScaleGrow, 0.2f);
			});
			this.plantSprite.sprite = this.plantPhase[i];
			// The vegetable appears from phase index 2; i - 2 maps phases 2, 3 and 4 to entries 0,
			// 1 and 2 of vegPhase and vegPosition, so both need at least three entries.
			if (i > 1)
			{
				ShortcutExtensions43.DOFade(this.vegetable.GetComponent<SpriteRenderer>(), 1f, 0f);
				this.vegetable.GetComponent<SpriteRenderer>().sprite = this.vegetable.GetComponent<Vegetable>().vegPhase[i - 2];
				this.vegetable.transform.localPosition = this.vegetable.GetComponent<Vegetable>().vegPosition[i - 2];
			}
			// On the final phase the vegetable becomes touchable and the ripe particle effect
			// starts.
			if (i == 4)
			{
				base.GetComponentInChildren<TouchableObject>().SetTouchEnabled(true);
				base.GetComponentInChildren<ParticleSystem>().Play();
			}
			yield return new WaitForSeconds(Plant.growTime / totalPhase);
		}
		ShortcutExtensions.DORotate(this.labelSprite.transform, new Vector3(0f, 0f, -110f), 0.8f, RotateMode.Fast);
		GameObject tutorialHand = WillowNeedsSupport.sharedIstance().tutorialHand;
		GameObject shield = GameObject.Find("wns-shield");
		GameObject shieldTop = GameObject.Find("wns-shield-top");
		int sortingOrder = 1;
		this.vegetable.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder + 4;
		shield.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder + 1;
		shieldTop.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder + 5;
		tutorialHand.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder + 6;
		// At the tutorial's potion step nothing more happens here; at the other steps the hand
		// shows the drag from the vegetable to the shield.
		if (Engine.actualGameMode == Engine.GameMode.TUTORIAL)
		{
			if (WillowNeedsSupport.sharedIstance().tutorialStep != WillowNeedsSupport.TutorialStep.POTION)
			{
				yield return new WaitForSeconds(Plant.growTime / totalPhase);
				tutorialHand.transform.position = this.vegetable.transform.position + new Vector3(0.5f, -0.8f, 0f);
				tutorialHand.GetComponent<TutorialHand>().StartSplineMovement(shield.transform.position);
				GameObject.Find("VegTutorial").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.4f);
				yield return new WaitForSeconds(0.5f);
				WillowNeedsSupport.sharedIstance().activate();
				base.GetComponentInChildren<TouchableObject>().SetTouchEnabled(true);
			}
		}
		else
		{
			// Outside the tutorial an untouched vegetable stays for vegLifeTime seconds, then
			// bursts a quarter of its sprite height below its centre and fades over 0.8 s; picking
			// it up earlier stops this coroutine.
			yield return new WaitForSeconds(Plant.vegLifeTime);
			this.vegetableDisappearParticleSystem.transform.position = this.vegetable.transform.position - new Vector3(0f, this.vegetable.GetComponent<SpriteRenderer>().size.y * 0.25f, 0f);
			this.vegetableDisappearParticleSystem.GetComponent<ParticleSystem>().Play();
			SoundManager.sharedInstance.PlayFromContainerSounds("wns_disappear", false);
			TweenSettingsExtensions.OnComplete<Tweener>(ShortcutExtensions43.DOFade(this.vegetable.GetComponent<SpriteRenderer>(), 0f, 0.8f), delegate
			{
				// After the fade a new vegetable is spawned and isLife is cleared, so watering can
				// start another cycle.
				UnityEngine.Object.Destroy(this.vegetable);
				this.ReloadPlant();
				this.isLife = false;
			});
			base.GetComponentInChildren<Vegetable>().SetTouchEnabled(false);
		}
		yield break;
	}

	public void ReloadPlant()
	{
		// Integer Random.Range excludes its upper bound, giving indices 0 to 2; the tutorial
		// always uses the first prefab.
		int index = (Engine.actualGameMode != Engine.GameMode.TUTORIAL) ? UnityEngine.Random.Range(0, 3) : 0;
		this.vegetable = UnityEngine.Object.Instantiate<GameObject>(this.vegPrefabs[index], base.transform);
		this.vegetable.transform.localPosition = Vector3.zero;
		this.plantSprite.sprite = this.plantPhase[0];
		// At the potion step the tutorial shows the watering can; at the drag steps growth starts
		// immediately.
		if (Engine.actualGameMode == Engine.GameMode.TUTORIAL && WillowNeedsSupport.sharedIstance().tutorialStep == WillowNeedsSupport.TutorialStep.POTION)
		{
			base.StartCoroutine(this.PotionTutorial());
		}
		else if (Engine.actualGameMode == Engine.GameMode.TUTORIAL)
		{
			if (WillowNeedsSupport.sharedIstance().tutorialStep == WillowNeedsSupport.TutorialStep.DRAG || WillowNeedsSupport.sharedIstance().tutorialStep == WillowNeedsSupport.TutorialStep.SECOND_DRAG)
			{
				base.StartCoroutine(this.Life());
			}
		}
		Sequence sequence = DOTween.Sequence();
		this.labelSprite.color = new Color(this.labelSprite.color.r, this.labelSprite.color.g, this.labelSprite.color.b, 1f);
		// A quaternion z of zero means no turn about z, so an upright label first swings to -110
		// degrees and then back to 0; a label that is already turned only swings back.
		if (this.labelSprite.transform.rotation.z == 0f)
		{
			TweenSettingsExtensions.Append(sequence, TweenSettingsExtensions.SetEase<Tweener>(ShortcutExtensions.DORotate(this.labelSprite.transform, new Vector3(0f, 0f, -110f), 1f, RotateMode.Fast), Ease.InBack));
		}
		TweenSettingsExtensions.Append(sequence, TweenSettingsExtensions.SetEase<Tweener>(ShortcutExtensions.DORotate(this.labelSprite.transform, new Vector3(0f, 0f, 0f), 1f, RotateMode.Fast), Ease.OutBack));
		SoundManager.sharedInstance.PlayFromContainerSounds("wns_plantborn", false);
		// In these modes a reload clears isLife so the next watering can start growth; in the
		// tutorial it stays as it was.
		if (Engine.actualGameMode == Engine.GameMode.MULTI_PLAYER || Engine.actualGameMode == Engine.GameMode.RELAX)
		{
			this.isLife = false;
		}
	}
}
