/*
 * Makes a sprite an obstacle that is cleared by repeated taps. When a touch begins, the current
 * pointer position is converted to world space and tested against the polygon collider. Each hit
 * shakes the sprite and spends one life. The hit that takes life below zero fades the sprite out
 * over one second and then destroys it.
 */
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(PolygonCollider2D))]
public class Rock : MonoBehaviour
{

    /// <summary>
    /// With 3, the fourth hit is the one that starts the fade (3, 2, 1, 0, -1).
    /// </summary>
    private int life = 3;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Gating on the first touch's Began phase makes one tap cost one life rather than one per
        // frame held.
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

            if (life < 0)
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

        var mousePosition = Input.mousePosition;
        // Depth 10 in front of the camera is used for the conversion. The hit test uses only x and
        // y.
        mousePosition.z = 10;
        var worldMousePosition = Camera.main.ScreenToWorldPoint(mousePosition);

        if (col.OverlapPoint(worldMousePosition))
        {
            transform.DOShakePosition(0.4f, new Vector2(.1f, .1f));

            life--;

            if (life < 0)
            {
                var sequence = DOTween.Sequence();
                sequence.Append(GetComponent<SpriteRenderer>().DOFade(0, 1).SetEase(Ease.InSine));
                // This is appended after the fade, so destruction waits until the sprite is
                // transparent.
                sequence.AppendCallback(() =>
                {
                    Destroy(gameObject);
                });
            }
        }
    }
}
