/*
 * Turns the first touch into began, moved and ended callbacks for subclasses. Update reads touch 0
 * every frame. The bool that OnTouchBegan returns decides whether later moves and the end are
 * passed on, and SetTouchEnabled gates the whole loop.
 */
using UnityEngine;

public abstract class TouchableObject : MonoBehaviour
{
    protected bool isTouch;

    protected abstract bool OnTouchBegan(Vector3 touchPosition);
    protected abstract void OnTouchMoved(Vector3 touchPosition);
    protected abstract void OnTouchEnded(Vector3 touchPosition);

    protected Vector2 offset = Vector2.zero;
    protected bool activeTouch = true;

    protected virtual void Start ()
    {
    }
	
    protected virtual void Update ()
    {
        if (Input.touchCount > 0)
        {
            // While disabled, touches are skipped entirely, so isTouch keeps its value and an end
            // arriving now is never delivered.
            if (!activeTouch)
                return;

            Vector3 touchPosition = Input.GetTouch(0).position;

            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                isTouch = OnTouchBegan(touchPosition);
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (isTouch)
                {
                    OnTouchMoved (touchPosition);
                }
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended ||
                     Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                if (isTouch)
                {
                    OnTouchEnded (touchPosition);
                    // Cleared so that moves from a later touch reach the subclass only after a new
                    // Began accepts them.
                    isTouch = false;
                }
            }
        }
    }

    public void SetTouchEnabled (bool enable)
    {
        activeTouch = enable;
    }

    public bool IsTouchEnabled ()
    {
        return activeTouch;
    }
}
