using DG.Tweening;
using UnityEngine;

/// <summary>
/// index pairs this shape with the Goal of the same index in CheckMove.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(Collider2D))]
public class Shape : MonoBehaviour
{
    private Vector2 offset;
    Vector2 lastHandTouch;
    private Sequence dissolveSequence;
    AudioSource audio;
    public int index;
    private bool touchEnabled = true;
    private bool isDragging = false;

    // Use this for initialization
    void Start ()
    {
        // A scene object named "AudioSlideUse" with an AudioSource must exist, or GetComponent on
        // the null result throws.
        audio = GameObject.Find("AudioSlideUse").GetComponent<AudioSource>();
        dissolveSequence = DOTween.Sequence();
    }

    // Update is called once per frame
    void Update ()
    {
        // Android and iOS players read touches. Every other platform, including the editor, reads
        // the mouse.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            HandleTouch();
        }
        else
        {
            HandleClick();
        }
    }

    public void SetTouchEnabled(bool val)
    {
        touchEnabled = val;
    }

    public void MoveToGoal(Vector3 goalPosition)
    {
        GoalSFX();
        // Sleeping the body and making the collider a trigger keep physics from pushing the shape
        // while it tweens into the goal.
        GetComponent<Rigidbody2D>().Sleep();
        GetComponent<Collider2D>().isTrigger = true;
        transform.DOMove(goalPosition, 0.5f);
        // FastBeyond360 makes 360 degrees a full one-second turn instead of no rotation.
        transform.DORotate(new Vector3(0, 0, 360), 1, RotateMode.FastBeyond360).SetLoops(0);
    }

    public void DissolveShape()
    {
        GetComponent<SpriteRenderer>().DOFade(0, 1);
    }

    public void DissolveShapeWithParticleEffect()
    {
        // Each call makes a new sequence. Timeline: wait 1 s, then start the particles and a 1 s
        // fade together, then stop the particles 1 s later, 2 s in all.
        dissolveSequence = DOTween.Sequence();
        var ps = GetComponentInChildren<ParticleSystem>();
        dissolveSequence.AppendInterval(1);
        dissolveSequence.AppendCallback(() =>
        {
            ps.Play();
            GetComponent<SpriteRenderer>().DOFade(0, 1);
        });
        dissolveSequence.AppendInterval(1);
        dissolveSequence.AppendCallback(() =>
        {
            ps.Stop();
        });
    }


    private void HandleClick()
    {
        if (Input.GetMouseButton(0))
        {
            var col = GetComponent<Collider2D>();

            var mousePosition = Input.mousePosition;
            // z = 10 is the distance from the camera at which the screen point is mapped into the
            // world.
            mousePosition.z = 10;
            var worldMousePosition = Camera.main.ScreenToWorldPoint(mousePosition);

            if (
                col.bounds.Contains(worldMousePosition) &&
                touchEnabled
            )
            {
                // The offset keeps the grab point under the pointer instead of snapping the
                // shape's centre to it.
                offset = (Vector2)transform.position - (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
                isDragging = true;
            }
        }

        // The shape follows only on frames with mouse axis movement, so a held but still button
        // leaves it in place.
        if (HasMouseMoved() && isDragging)
        {
            var mousePosition = Input.mousePosition;
            var worldMousePosition = (Vector2)Camera.main.ScreenToWorldPoint(mousePosition);
            transform.position = (Vector3)(worldMousePosition + offset);
            var slider = GameObject.Find("HandSlider").GetComponent<HandSlider>();
            if(slider != null)
                slider.moved = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            isDragging = false;
        }
    }

    bool HasMouseMoved()
    {
        return Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0;
    }

    private void HandleTouch()
    {
        // Two-finger touches are ignored, and a drag already under way keeps its state.
        if (Input.touchCount == 2)
        {
            return;
        }

        if (Input.touches[0].phase == TouchPhase.Began)
        {
            Vector3 v = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
            Vector2 v2 = new Vector2(v.x, v.y);

            // OverlapPoint returns one collider, so overlapping shapes do not all start dragging
            // from one touch.
            if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(v2) && touchEnabled)
            {
                offset = (Vector2)transform.position - (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
                isDragging = true;
            }
        }
        else if (Input.touches[0].phase == TouchPhase.Moved)
        {
            if (isDragging)
            {
                var pos = Input.GetTouch(0).position;
                Vector2 worldMousePosition = Camera.main.ScreenToWorldPoint(pos);
                transform.position = worldMousePosition + offset;
                var sliders = Resources.FindObjectsOfTypeAll<HandSlider>();
                if(sliders.Length > 0)
                    sliders[0].moved = true;
            }
        }
        else if (Input.touches[0].phase == TouchPhase.Ended)
        {
            // Lifting the first finger ends the drag.
            isDragging = false;
        }
    }

    public void GoalSFX()
    {
        audio.Play();
    }
}
