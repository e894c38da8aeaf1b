using UnityEngine;

/// <summary>
/// Turns a press of the first touch, or of the mouse when nothing touches, into a swipe left or
/// right when it is released further sideways than minSwipeDistance pixels, else into a tap.
/// </summary>
public class swipeDetection : MonoBehaviour
{
    public delegate void swipeLeft();
    public static event swipeLeft onSwipeLeft;
    public delegate void swipeRight();
    public static event swipeRight onSwipeRight;
    public delegate void noSwipe();
    public static event noSwipe onNoSwipe;

    public float minSwipeDistance = 100f;

    private float startX;
    private bool pressed = false;

    void Start()
    {
    }

    void Update()
    {
        // Unity also reports a touch as the mouse, so the mouse is only read while nothing touches.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                startX = Input.GetTouch(0).position.x;
                pressed = true;
            }
            if (Input.GetTouch(0).phase == TouchPhase.Ended && pressed)
            {
                pressed = false;
                Release(Input.GetTouch(0).position.x);
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                startX = Input.mousePosition.x;
                pressed = true;
            }
            if (Input.GetMouseButtonUp(0) && pressed)
            {
                pressed = false;
                Release(Input.mousePosition.x);
            }
        }
    }

    void Release(float endX)
    {
        float deltaX = endX - startX;

        if (deltaX > minSwipeDistance)
        {
            if (onSwipeRight != null) { onSwipeRight(); }
        }
        else if (deltaX < -minSwipeDistance)
        {
            if (onSwipeLeft != null) { onSwipeLeft(); }
        }
        else
        {
            if (onNoSwipe != null) { onNoSwipe(); }
        }
    }
}
