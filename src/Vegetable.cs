/*
 * Makes the grown vegetable draggable and starts plant growth when it hits the watering can. A
 * touch picks it up and stops its plant's timers; outside the tutorial the touch also detaches the
 * vegetable and has the plant spawn a replacement. Dragging follows the finger, and release hands
 * the vegetable to physics. A vegetable that falls out of the play area triggers the characters'
 * nope animations and is then reset in the tutorial or destroyed otherwise.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D)), RequireComponent(typeof(PolygonCollider2D))]
public class Vegetable : TouchableObject
{
	public Sprite[] vegPhase;

	[HideInInspector]
	public Vector3[] vegPosition;

	[HideInInspector]
	public bool collisionDetection;

	private Rigidbody2D rigidBody;

	private Vector3 originPosition = Vector3.zero;

	private Plant plant;

	private WNS_Nella nella;

	private WNS_Willow willow;

	protected override void Start()
	{
		this.rigidBody = base.GetComponent<Rigidbody2D>();
		this.plant = base.GetComponentInParent<Plant>();
		this.nella = GameObject.Find("wns-nella").GetComponent<WNS_Nella>();
		this.willow = GameObject.Find("wns-willow").GetComponent<WNS_Willow>();
		// These are the positions for growth phases 2 to 4 used by Plant.Life; the vegetable
		// starts at the last one until Life moves it.
		this.vegPosition = new Vector3[]
		{
			new Vector3(0.438f, 0.62f, 0f),
			new Vector3(1.052f, 1.904f, 0f),
			new Vector3(0.827f, 1.78f, 0f),
			new Vector3(0.827f, 1.78f, 0f)
		};
		base.transform.localPosition = this.vegPosition[this.vegPosition.Length - 1];
		this.SetTouchEnabled(false);
	}

	protected override void Update()
	{
		base.Update();
		// A drop below y = -20 counts as a miss.
		if (base.transform.position.y < -20f)
		{
			this.willow.WillowNopeAnim();
			this.nella.NellaNopeAnim();
			if (Engine.actualGameMode == Engine.GameMode.TUTORIAL)
			{
				// The tutorial puts the vegetable back where it was first grabbed, freezes it and
				// shows the hand again so the drag can be retried.
				base.transform.position = this.originPosition;
				this.rigidBody.bodyType = RigidbodyType2D.Static;
				this.rigidBody.rotation = 0f;
				base.activeTouch = true;
				Vector3 position = GameObject.Find("wns-shield").transform.position;
				WillowNeedsSupport.sharedIstance().tutorialHand.GetComponent<TutorialHand>().StartSplineMovement(position);
				GameObject.Find("VegTutorial").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.4f);
			}
			else
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}

	protected override bool OnTouchBegan(Vector3 touchPosition)
	{
		if (!WillowNeedsSupport.sharedIstance().isActive())
		{
			return false;
		}
		Vector3 convertedTouch = Camera.main.ScreenToWorldPoint(touchPosition);
		// OverlapPoint returns a single collider, so the grab succeeds only when this vegetable's
		// collider is the one found at the touch point.
		if (base.GetComponent<Collider2D>() == Physics2D.OverlapPoint(new Vector2(convertedTouch.x, convertedTouch.y)))
		{
			this.isTouch = true;
			base.gameObject.layer = 9;
			// The stored offset moves the vegetable with the finger without snapping its centre to
			// the touch.
			this.offset = base.transform.position - Camera.main.ScreenToWorldPoint(touchPosition);
			// Stopping the plant's coroutines cancels Life's wait, so a held vegetable is not
			// faded out.
			this.plant.StopAllCoroutines();
			// Vector3.zero stands for no origin recorded yet, so only the first grab sets it.
			if (this.originPosition == Vector3.zero)
			{
				this.originPosition = base.transform.position;
			}
			if (Engine.actualGameMode == Engine.GameMode.TUTORIAL)
			{
				WillowNeedsSupport.sharedIstance().tutorialHand.GetComponent<TutorialHand>().Reset();
				GameObject.Find("VegTutorial").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
			}
			else
			{
				// Moving it up to the plant's parent detaches it before ReloadPlant spawns the
				// next vegetable under the plant.
				base.transform.parent = base.transform.parent.transform.parent;
				this.plant.ReloadPlant();
			}
			if (WillowNeedsSupport.sharedIstance().tutorialStep == WillowNeedsSupport.TutorialStep.SECOND_DRAG)
			{
				WillowNeedsSupport.sharedIstance().tutorialHand.transform.position = base.transform.position;
			}
			return true;
		}
		return false;
	}

	protected override void OnTouchMoved(Vector3 touchPosition)
	{
		if (!WillowNeedsSupport.sharedIstance().isActive())
		{
			return;
		}
		Vector2 convertedTouch = Camera.main.ScreenToWorldPoint(touchPosition);
		base.transform.position = convertedTouch + this.offset;
	}

	protected override void OnTouchEnded(Vector3 touchPosition)
	{
		if (!WillowNeedsSupport.sharedIstance().isActive())
		{
			return;
		}
		// On release physics takes over and the vegetable falls; activeTouch is cleared here and
		// set again only by the tutorial's miss reset.
		this.rigidBody.bodyType = RigidbodyType2D.Dynamic;
		base.activeTouch = false;
	}

	private void OnCollisionEnter2D(Collision2D coll)
	{
		// Only a plant that is not already growing reacts: the can tips to -90 degrees and back
		// over 0.4 s each, with seed particles in between.
		if (!this.plant.isLife && coll.collider.name == "Watering-can-collider")
		{
			TweenSettingsExtensions.OnComplete<Tweener>(ShortcutExtensions.DORotate(coll.transform.parent, new Vector3(0f, 0f, -90f), 0.4f, RotateMode.Fast), delegate
			{
				SoundManager.sharedInstance.PlayFromContainerSounds("wns_seedfall", false);
				coll.transform.parent.GetComponentInChildren<ParticleSystem>().Play();
				TweenSettingsExtensions.OnComplete<Tweener>(ShortcutExtensions.DORotate(coll.transform.parent, new Vector3(0f, 0f, 0f), 0.4f, RotateMode.Fast), delegate
				{
					coll.transform.parent.GetComponentInChildren<ParticleSystem>().Stop(true);
				});
			});
			// At the tutorial's potion step the tutorial plant grows and the step advances; in
			// relax and multiplayer modes this vegetable's own plant grows.
			if (Engine.actualGameMode == Engine.GameMode.TUTORIAL && WillowNeedsSupport.sharedIstance().tutorialStep == WillowNeedsSupport.TutorialStep.POTION)
			{
				Plant tutorialPlant = WillowNeedsSupport.sharedIstance().tutorialCurrentPlant.GetComponentInChildren<Plant>();
				tutorialPlant.StartCoroutine(tutorialPlant.Life());
				WillowNeedsSupport.sharedIstance().tutorialStep += 1;
			}
			else if (Engine.actualGameMode == Engine.GameMode.RELAX || Engine.actualGameMode == Engine.GameMode.MULTI_PLAYER)
			{
				this.plant.StartCoroutine(this.plant.Life());
			}
		}
	}
}
