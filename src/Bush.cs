/*
 * Makes a sprite that takes several taps to clear. Each frame it checks for a new first touch,
 * converts it to world space and, if the touch lands inside the polygon collider, shakes the
 * sprite and spends one life. Once life drops below zero it stops taking taps, fades the sprite
 * out over one second and then destroys the object.
 */
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(PolygonCollider2D))]
public class Bush : MonoBehaviour {

    /// <summary>
    /// Hits left before removal. The fade starts on the hit that takes this below zero, so with 3
    /// it is the fourth hit (3, 2, 1, 0, then -1).
    /// </summary>
    private int life = 3;

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {

        // Only the first touch counts, and only on the frame it begins, so a held finger costs one
        // life rather than one per frame.
        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
        {
            HandleTouch();
        }
    }

    private void HandleClick()
    {
        var col = GetComponent<PolygonCollider2D>();

        var mousePosition = Input.mousePosition;
        mousePosition.z = 10;
        var worldMousePosition = Camera.main.ScreenToWorldPoint(mousePosition);

        if (col.OverlapPoint(worldMousePosition))
        {
            transform.DOShakePosition(0.4f, new Vector2(.1f, .1f));

            life--;

            if(life < 0)
            {
                var sequence = DOTween.Sequence();
                sequence.Append(GetComponent<SpriteRenderer>().DOFade(0, 1).SetEase(Ease.InSine));
                sequence.AppendCallback(() =>
                {
                    Destroy(gameObject);
                });

            }
        }
    }

    private void HandleTouch()
    {
        var col = GetComponent<PolygonCollider2D>();

        Vector3 touchPosition = Input.touches[0].position;
        // ScreenToWorldPoint uses z as the depth in front of the camera. OverlapPoint takes a
        // Vector2, so only x and y decide the hit.
        touchPosition.z = 10;
        var worldTouchPosition = Camera.main.ScreenToWorldPoint(touchPosition);

        if (col.OverlapPoint(worldTouchPosition))
        {
            transform.DOShakePosition(0.4f, new Vector2(.1f, .1f));

            life--;

            if (life < 0)
            {
                // No more taps while it fades out.
                enabled = false;
                var sequence = DOTween.Sequence();
                sequence.Append(GetComponent<SpriteRenderer>().DOFade(0, 1).SetEase(Ease.InSine));
                // The callback runs after the fade tween ends, so the object is destroyed only
                // once it is fully transparent.
                sequence.AppendCallback(() =>
                {
                    Destroy(gameObject);
                });

            }
        }
    }
}
