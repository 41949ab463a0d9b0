/*
 * Turns pointer drags on a UI element into a per-frame movement vector. PointerDown records the
 * start point, and Drag adds up the offsets between successive positions. Update converts the sum
 * gathered since the last frame into currentVector and then clears it. PointerExit marks input
 * inactive and zeroes the vector.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ControlsPanel : MonoBehaviour
{
    private static ControlsPanel instance;

    public Vector3 currentVector;
    public Transform moveTarget;
    public Transform moveTargetX;
    private Vector2 deltaVector2;
    private Vector2 lastPoint;

    public float multiplier = 5;

    public static ControlsPanel Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ControlsPanel>();
            }

            return instance;
        }
    }

    public bool active { get; private set; }

    public void PointerDown(BaseEventData eventData)
    {
        var pointer = eventData as PointerEventData;
        lastPoint = pointer.position;
        active = true;
    }

    public void Drag(BaseEventData eventData)
    {
        PointerEventData pointer = eventData as PointerEventData;
        // The delta is last minus current, so dragging right or up gives negative components;
        // several Drag events within one frame add up.
        deltaVector2 += lastPoint - pointer.position;
        lastPoint = pointer.position;
        active = true;
    }

    public void PointerExit(BaseEventData eventData)
    {
        active = false;
        currentVector = Vector3.zero;
    }

    public void Update()
    {
        // Dividing by screen height keeps the result independent of resolution: a 108-pixel drag
        // on a 1080-pixel-high screen with multiplier 5 gives 0.5.
        currentVector = multiplier * deltaVector2/ Screen.height;
        deltaVector2 = Vector2.zero;
    }
}
