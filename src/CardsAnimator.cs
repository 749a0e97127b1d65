/*
 * Lets a card in the collection be zoomed in and out by tapping it. Start records the card's scale
 * and rotation; Reset tweens back to them, and ScaleUp brings the card to the front at 1.5 times
 * that scale with no tilt. A touch is taken only when no tween is running, no active "Levels"
 * object exists, and the touch is inside the card and the left three quarters of the screen. When
 * the touch ends at the same spot on the card, it zooms in if still at its recorded scale, first
 * asking the Collector on "Brain" to reset every card, and otherwise shrinks back.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CardsAnimator : TouchableObject
{
	private const float animationDuration = 0.2f;
	private const float finalScale = 1.5f;

	private BoxCollider2D boxCollider;
	private Vector3 originScale;
	private Vector3 originRotation;

    private Vector3 onTouchPosition;

    GameObject levelsPanel;

    protected override void Start()
	{
        base.Start();
        // Collector sets the tilt before adding this component, so the recorded rotation is the
        // ±3.5 degree tilt that Reset returns to.
        this.originScale = this.transform.localScale;
        this.originRotation = this.transform.eulerAngles;
        this.boxCollider = this.GetComponent<BoxCollider2D>();
	}

	public void Reset()
	{
		// Skipping while a tween runs means ResetCards leaves a card alone while it is
		// mid-animation.
		if (!DOTween.IsTweening(this.transform))
		{
			this.transform.DOScale(this.originScale, animationDuration);
			this.transform.DORotate(this.originRotation, animationDuration);
		}
	}

	public void ScaleUp()
	{
		this.transform.SetAsLastSibling();
		// Turning the layout off stops the new sibling order from moving the card to the end of
		// the row.
		this.transform.parent.gameObject.GetComponent<HorizontalLayoutGroup>().enabled = false;
		// Stops any running tween first so the new scale and rotation tweens do not fight it.
		this.transform.DOKill();
		this.transform.DOScale(this.originScale * finalScale, animationDuration);
		this.transform.DORotate(Vector3.zero, animationDuration);
	}

	protected override bool OnTouchBegan(Vector3 touchPosition)
	{
		if (DOTween.IsTweening(this.transform))
			return false;

		// Find only returns active objects, so taps are ignored while the levels panel is shown.
		if (GameObject.Find("Levels"))
			return false;

        onTouchPosition = touchPosition;

		Vector3 touchWorldPosition = Camera.main.ScreenToWorldPoint(touchPosition);
		touchWorldPosition.z = 10f;
        Vector2 touchWorldPosition2D = new Vector2(touchWorldPosition.x, touchWorldPosition.y);

        // On a 1080-pixel-wide screen this is 810, so touches right of x = 810 are rejected.
        float touchableWidth = (float)(Screen.width * 0.75);

        if (touchPosition.x < touchableWidth && boxCollider.OverlapPoint(touchWorldPosition2D) )
        {
            return true;
        }

        return false;  

    }

	protected override void OnTouchMoved(Vector3 touchPosition)
	{
	}

	protected override void OnTouchEnded(Vector3 touchPosition)
	{
        Vector3 touchWorldPosition = Camera.main.ScreenToWorldPoint(touchPosition);
        touchWorldPosition.z = 10f;
        Vector2 touchWorldPosition2D = new Vector2(touchWorldPosition.x, touchWorldPosition.y);

        if (boxCollider.OverlapPoint(touchWorldPosition2D))
        {
            // Unity compares vectors approximately, so the tap counts only if the finger ended
            // where it began.
            if (touchPosition == onTouchPosition)
            {
                // If not zoomed, zoom in image, else put down to normal
                if (this.transform.localScale == this.originScale)
                {
                    GameObject.Find("Brain").GetComponent<Collector>().ResetCards();
                    this.ScaleUp();
                }
                else {
                    this.Reset();
                }
            }
        }

	}
}
