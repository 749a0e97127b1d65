/*
 * Lets a finger drag a leaf sprite, and makes it hop when it is tapped without dragging. A touch
 * that begins on this object's collider sets isTouch and stores the offset between the sprite and
 * the pointer, so during the drag the grab point stays under the finger. Moved frames make the
 * sprite follow the pointer unless a hop is playing, and they set lockJump. A leaf dragged more
 * than 6 units from (0, 0.18) fades out and is destroyed. On release the leaf hops only if the
 * touch never moved, and then both flags reset.
 */
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(PolygonCollider2D))]
public class Leafs : MonoBehaviour
{
    private Vector2 offset;
    private Sequence jump;
    private Sequence fadeOut;
    private bool lockJump;
    private bool isTouch = false;
    // Use this for initialization
    void Start()
    {
        // Empty sequences are created here so the IsPlaying checks have something to query before
        // the first hop or fade is built.
        jump = DOTween.Sequence();
        fadeOut = DOTween.Sequence();
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.touchCount > 0)
        {
            HandleTouch();
        }
    }

    private void HandleClick()
    {
        if (Input.GetMouseButtonDown(0))
        {
            var col = GetComponent<Collider2D>();

            var mousePosition = Input.mousePosition;
            mousePosition.z = 10;
            var worldMousePosition = Camera.main.ScreenToWorldPoint(mousePosition);

            if (col.bounds.Contains(worldMousePosition) &&
                !jump.IsPlaying()
            )
            {
                offset = (Vector2)transform.position - (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
        }
    }

    private void HandleTouch()
    {
        if (Input.touches[0].phase == TouchPhase.Began)
        {
            Vector3 worldPosition = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
            Vector2 worldPos2D = new Vector2(worldPosition.x, worldPosition.y);

            // Physics2D.OverlapPoint returns a single collider at that point, so the grab starts
            // only when that collider is this object's own.
            if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(worldPos2D))
            {
                isTouch = true;
                offset = (Vector2)transform.position - (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
        }
        else if (Input.touches[0].phase == TouchPhase.Moved && isTouch)
        {
            if (!jump.IsPlaying())
            {
                var mousePosition = Input.mousePosition;
                var worldMousePosition = (Vector2)Camera.main.ScreenToWorldPoint(mousePosition);
                transform.position = (Vector3)(worldMousePosition + offset);
            }
            // The distance is measured from (0, 0.18). For example, a leaf at (6, 0.18) is exactly
            // 6 away and stays, while anything farther starts the fade. The IsPlaying check keeps
            // a running fade from being replaced.
            if(Vector2.Distance(transform.position, new Vector3(0, .18f, 0)) > 6 &&
                !fadeOut.IsPlaying())
            {
                fadeOut = DOTween.Sequence();
                fadeOut.Append(GetComponent<SpriteRenderer>().DOFade(0, 1).SetEase(Ease.InSine));
                fadeOut.AppendCallback(() =>
                {
                    Destroy(gameObject);
                });
            }
            // Any movement frame marks this touch as a drag, which suppresses the hop on release.
            lockJump = true;
        }
        else if (Input.touches[0].phase == TouchPhase.Ended && isTouch)
        {
            // A tap without a drag hops the leaf 0.5 units left, with jump height 0.5, over 0.5
            // seconds. No new hop starts while one is playing.
            if (!jump.IsPlaying() && !lockJump)
            {
                jump = DOTween.Sequence();
                var moveTo = transform.position;
                moveTo.x -= 0.5f;
                jump.Append(transform.DOJump(moveTo, 0.5f, 1, 0.5f));
            }
            lockJump = false;
            isTouch = false;
        }
    }

    bool HasMouseMoved()
    {
        return Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0;
    }
}
