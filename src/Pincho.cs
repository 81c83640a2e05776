/*
 * Turns Unity's per-pointer drag callbacks into either one-pointer drag events or two-pointer
 * pinch events, and forwards them to a handler component chosen in the inspector. Pincho tracks up
 * to two pointer IDs. The first pointer to begin dragging is forwarded as a drag. When a second
 * pointer begins, the first pointer's drag is ended and a pinch begins. While pinching, moving
 * either tracked pointer yields OnPinch with a new PinchEventData snapshot of both latest events.
 * When one pointer lifts, the pinch ends and the remaining pointer carries on as a new drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public sealed class PinchEventData
{
    private readonly PointerEventData _p1;
    private readonly PointerEventData _p2;

    public PinchEventData(PointerEventData p1, PointerEventData p2)
    {
        _p1 = p1;
        _p2 = p2;
    }

    public PointerEventData First
    {
        get { return _p1; }
    }

    public PointerEventData Second
    {
        get { return _p2; }
    }

    /**
     * Average position of pointers.
     *
     * @return the average position of pointers
     */
    public Vector2 AvgPosition()
    {
        // Midpoint of the two positions, e.g. (0,0) and (100,40) give (50,20).
        return 0.5f * (_p1.position + _p2.position);
    }

    /**
     * Squared distance between pointers.
     *
     * @return squared distance between pointers.
     */
    public float SqrDelta()
    {
        // Skips the square root, so it is cheaper than Delta when only comparing distances.
        return (_p1.position - _p2.position).sqrMagnitude;
    }

    /**
     * Distance between pointers.
     *
     * @return distance between pointers
     */
    public float Delta()
    {
        return Vector2.Distance(_p1.position, _p2.position);
    }
}

public sealed class Pincho : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Must be a component that implements IPinchAndDragHandler, because Awake casts it and throws
    /// if the cast fails.
    /// </summary>
    public MonoBehaviour PinchAndDragHandler;

    private IPinchAndDragHandler _pinchAndDragHandler;
    /// <summary>
    /// -1 marks a free slot; a slot holds the pointer ID whose events are kept in p1 or p2.
    /// </summary>
    private int pointerId1 = -1;
    private int pointerId2 = -1;
    private bool pinching;
    private PointerEventData p1;
    private PointerEventData p2;

    private void Awake()
    {
        // The `as` cast yields null both when the field is unassigned and when the component lacks
        // the interface, so the check below catches either case.
        _pinchAndDragHandler = PinchAndDragHandler as IPinchAndDragHandler;
        if (_pinchAndDragHandler == null)
        {
            throw new System.InvalidOperationException("pinchAndDragHandler is null");
        }
    }

    public void OnBeginDrag(PointerEventData data)
    {
        // A third pointer finds both slots taken and is stored in neither; because pinching is
        // true, it is also not forwarded here or in OnDrag and OnEndDrag, where its ID matches no
        // slot.
        if (pointerId1 == -1)
        {
            p1 = data;
            pointerId1 = p1.pointerId;
        }
        else if (pointerId2 == -1)
        {
            // start pinch mode
            p2 = data;
            pointerId2 = p2.pointerId;
            // The first pointer's drag is closed before the pinch starts, so the handler never has
            // a drag and a pinch open at once.
            _pinchAndDragHandler.OnEndDrag(p1);
            _pinchAndDragHandler.OnBeginPinch(new PinchEventData(p1, p2));
            pinching = true;
        }

        if (!pinching)
        {
            _pinchAndDragHandler.OnBeginDrag(data);
        }
    }

    public void OnDrag(PointerEventData data)
    {
        // Storing the newest event keeps the positions in each pinch snapshot current.
        if (data.pointerId == pointerId1)
        {
            p1 = data;
            if (pinching)
            {
                _pinchAndDragHandler.OnPinch(new PinchEventData(p1, p2));
            }
        }
        else if (data.pointerId == pointerId2)
        {
            p2 = data;
            if (pinching)
            {
                _pinchAndDragHandler.OnPinch(new PinchEventData(p1, p2));
            }
        }

        if (!pinching)
        {
            _pinchAndDragHandler.OnDrag(data);
        }
    }

    public void OnEndDrag(PointerEventData data)
    {
        if (data.pointerId == pointerId1)
        {
            p1 = data;
            // When the first pointer lifts, the second pointer's ID moves into slot one. E.g. with
            // ids 3 and 5 pinching, lifting 3 leaves pointerId1 = 5, and FireEndPinch(p2) restarts
            // the drag with pointer 5's last event. Without a pinch, both slots end at -1.
            pointerId1 = pointerId2;
            pointerId2 = -1;
            if (pinching)
            {
                FireEndPinch(p2);
                return;
            }
        }
        else if (data.pointerId == pointerId2)
        {
            p2 = data;
            pointerId2 = -1;
            if (pinching)
            {
                FireEndPinch(p1);
                return;
            }
        }

        if (!pinching)
        {
            _pinchAndDragHandler.OnEndDrag(data);
        }
    }

    /// <summary>
    /// The order matters: the pinch ends with both final events, then the surviving pointer begins
    /// a drag, and only then is pinching cleared so that pointer's later events go through as
    /// drags.
    /// </summary>
    private void FireEndPinch(PointerEventData otherData)
    {
        _pinchAndDragHandler.OnEndPinch(new PinchEventData(p1, p2));
        _pinchAndDragHandler.OnBeginDrag(otherData);
        pinching = false;
    }
}
