/*
 * A tappable bird house that keeps its assigned interior color, plays open and close clips on its
 * parent Animator, and passes hits on its collider to BirdsGetLost.CheckHouse. In tutorial mode,
 * touching the house flagged as right also resets the tutorial hand. Static flags shared by all
 * houses make the open and close door sounds alternate.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(BoxCollider2D))]
public class BirdHouse : TouchableObject {
	private SpriteRenderer spriteRenderer;
	private BoxCollider2D boxCollider;
	private Animator houseAnimator;	
	private HouseInterior.HouseColors assignedHouseColor;
	public bool isRightHouse;
	/// <summary>
	/// These flags are shared by every house: the first open plays a sound, and later opens stay
	/// silent until a close sound has played.
	/// </summary>
	private static bool shouldPlayOpenSound = true;
	private static bool shouldPlayCloseSound = false;

	void Awake() {
		spriteRenderer = GetComponent<SpriteRenderer>();
		boxCollider = GetComponent<BoxCollider2D>();
		houseAnimator = GetComponentInParent<Animator>();
	 }

	public void SetColorHouse(HouseInterior.HouseColors color) {
		GetComponentInChildren<HouseInterior>().SetColor(color);
		assignedHouseColor = color;
	}

	public HouseInterior.HouseColors GetAssignedColorHouse() {
		return assignedHouseColor;
	}

	public void OpenAnim() {
		houseAnimator.Play("clip-house-open");
		if (shouldPlayOpenSound) {
			SoundManager.sharedInstance.PlayFromContainerSounds("bgl_dooropen", false);
			shouldPlayOpenSound = false;
			shouldPlayCloseSound = true;
		}
	}

	public void CloseAnim() {
		houseAnimator.Play("clip-house-close");
		if (shouldPlayCloseSound) {
			shouldPlayCloseSound = false;
			DOTween.Sequence().AppendInterval(0.7f).AppendCallback(
				() => {
					SoundManager.sharedInstance.PlayFromContainerSounds("bgl_doorclose", false);
					// Opening is re-enabled only after the delayed close sound, so an open within
					// 0.7 s of a close stays silent.
					shouldPlayOpenSound = true;
				}
			);
		}
	}

	private void HandleClick() {
		Vector3 mousePosition = Input.mousePosition;
		// The z value sets the distance from the camera at which the screen point is converted to
		// world space.
		mousePosition.z = 10f;
		if (boxCollider.bounds.Contains(Camera.main.ScreenToWorldPoint(mousePosition))) {
			BirdsGetLost.sharedIstance().CheckHouse(this);
		}
		if (Engine.actualGameMode == Engine.GameMode.TUTORIAL && isRightHouse) {
			BirdsGetLost.sharedIstance().tutorialHand.GetComponent<TutorialHand>().Reset();
		}
	}

	protected override bool OnTouchBegan(Vector3 touchPosition) {
		// While the game is inactive, a touch returns false without testing the collider.
		if (!BirdsGetLost.sharedIstance().isActive()) {
			return false;
		}
		Vector3 position = Camera.main.ScreenToWorldPoint(touchPosition);
		position.z = 10f;

		Vector2 worldPos2D = new Vector2(position.x, position.y);

		// Only x and y are tested, so the z value set above does not affect the hit.
		if (boxCollider.OverlapPoint(worldPos2D)) {
			BirdsGetLost.sharedIstance().CheckHouse(this);
			if (Engine.actualGameMode == Engine.GameMode.TUTORIAL && isRightHouse) {
				BirdsGetLost.sharedIstance().tutorialHand.GetComponent<TutorialHand>().Reset();
			}
			return true;
		}
		return false;
	}

	private void HandleTouch() {
		Vector3 worldPosition = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
		worldPosition.z = 10f;

		Vector2 worldPos2D = new Vector2(worldPosition.x, worldPosition.y);

		if (boxCollider.OverlapPoint(worldPos2D)) {
			BirdsGetLost.sharedIstance().CheckHouse(this);
		}
		if (Engine.actualGameMode == Engine.GameMode.TUTORIAL && isRightHouse) {
			BirdsGetLost.sharedIstance().tutorialHand.GetComponent<TutorialHand>().Reset();
		}
	}

	protected override void OnTouchMoved(Vector3 touchPosition) {	
	}
	
	protected override void OnTouchEnded(Vector3 touchPosition) {
	}
}
