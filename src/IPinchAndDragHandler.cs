using UnityEngine.EventSystems;

// Receives the drags and two-finger pinches that Pincho sorts out
public interface IPinchAndDragHandler
{
    /// <summary>
    /// Drag callbacks carry Unity pointer data; pinch callbacks carry PinchEventData.
    /// </summary>
    void OnBeginDrag(PointerEventData e);
    void OnDrag(PointerEventData e);
    void OnEndDrag(PointerEventData e);
    void OnBeginPinch(PinchEventData e);
    void OnPinch(PinchEventData e);
    void OnEndPinch(PinchEventData e);
}
