/*
 * Map camera input. A drag pans the camera so the grabbed point follows the pointer. Scroll and
 * pinch change the field of view around the pointer or the finger midpoint, and a click passes the
 * pressed object to the map. The camera's local position is clamped to a box that SetFovFactor
 * derives from the field of view, so SetFovFactor must run after each FOV change and before
 * ClampPosition. Input is ignored while the base class reports the camera as locked or animating.
 */
using drataVio.core;
using scene;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace drataVio.map
{
    public class MapCameraController : ACameraController,
        IPointerClickHandler, IScrollHandler, IPinchAndDragHandler
    {
        /// <summary>
        /// At the widest FOV the box has zero size, which pins the camera to its local origin. At
        /// the narrowest FOV, the size (8, 6, 0) gives min (-4, -3, 0) and max (4, 3, 0).
        /// </summary>
        private static readonly Bounds BOUNDS_MAX_FOV = new Bounds(Vector3.zero, Vector3.zero);
        private static readonly Bounds BOUNDS_MIN_FOV = new Bounds(Vector3.zero, new Vector3(8, 6, 0));
        /// <summary>
        /// The ground plane: y = 0, with its normal pointing up.
        /// </summary>
        private static readonly Plane groundPlane = new Plane(Vector3.up, Vector3.zero);

        private const float MAX_FOV = 33;
        private const float MIN_FOV = 5;

        public MapController map;

        private Vector3 _startMovePosition;
        private Vector3 _startLocalCameraPosition;
        /// <summary>
        /// Both stay zero until the first zoom runs SetFovFactor, so drags before that clamp the
        /// camera to its local origin.
        /// </summary>
        private Vector3 _minClamp;
        private Vector3 _maxClamp;
        private float _sqrDeltaStart;
        private float _fovStart;

#region DRAG
        public void OnBeginDrag(PointerEventData e)
        {
            if (IsLocked() || IsAnimating())
            {
                // Clearing pointerDrag cancels the drag, so no OnDrag events follow.
                e.pointerDrag = null;
                return;
            }

            Vector3? worldPosition = GetLocalWorldPosition(e);
            if (worldPosition == null)
            {
                e.pointerDrag = null;
                return;
            }

            // Stores the grab point in camera space, together with the camera's local position at
            // the start of the drag.
            _startMovePosition = camera.transform.InverseTransformPoint((Vector3)worldPosition);
            _startLocalCameraPosition = camera.transform.localPosition;
        }

        public void OnDrag(PointerEventData e)
        {
            Vector3? worldPosition = GetLocalWorldPosition(e);
            if (worldPosition == null)
            {
                e.pointerDrag = null;
                return;
            }

            Vector3 wp = camera.transform.InverseTransformPoint((Vector3)worldPosition);
            // Adds the shift between the first hit point and the current hit point, both in camera
            // space, to the starting camera position, so the map follows the pointer. Nothing here
            // checks the lock; only OnBeginDrag does.
            ClampPosition(_startLocalCameraPosition + (_startMovePosition-wp));
        }
        public void OnEndDrag(PointerEventData e)
        {
        }
#endregion

#region ZOOM
        /// <summary>
        /// Moves the camera by the ground offset between the points hit through the safe-area
        /// centre and through zoomCenter. UnfocusZoomCenter undoes this with the same screen points
        /// after the FOV changes, so the ground point under zoomCenter stays in place.
        /// </summary>
        private void FocusZoomCenter(Vector3 zoomCenter)
        {
            Vector3 startPosition = groundPlane.GetIntersection(camera.ScreenPointToRay(Screen.safeArea.center));
            Vector3 newPosition = groundPlane.GetIntersection(camera.ScreenPointToRay(zoomCenter));
            camera.transform.position += newPosition - startPosition;
        }

        private void UnfocusZoomCenter(Vector3 zoomCenter)
        {
            Vector3 startPosition = groundPlane.GetIntersection(camera.ScreenPointToRay(zoomCenter));
            Vector3 newPosition = groundPlane.GetIntersection(camera.ScreenPointToRay(Screen.safeArea.center));
            camera.transform.position += newPosition - startPosition;
        }

        public void OnScroll(PointerEventData e)
        {
            if (IsLocked())
            {
                return;
            }

            FocusZoomCenter((Vector3)e.position);
            float startFov = camera.fieldOfView;
            // A positive scroll y narrows the FOV, which zooms in. For example, FOV 10 with a
            // scrollDelta.y of 3 gives 7, always kept within 5 to 33.
            camera.fieldOfView = Mathf.Clamp(camera.fieldOfView - e.scrollDelta.y, MIN_FOV, MAX_FOV);
            UnfocusZoomCenter((Vector3)e.position);

            // At a limit the FOV does not change, so the bounds and the position are left as they
            // are.
            if (startFov != camera.fieldOfView)
            {
                SetFovFactor();
                ClampPosition(camera.transform.localPosition);
            }
        }

        public void OnBeginPinch(PinchEventData e)
        {
            if (IsLocked() || IsAnimating())
            {
                e.First.pointerDrag = null;
                e.Second.pointerDrag = null;
                return;
            }

            // The floor of 10000, which is 100 pixels squared, keeps fingers that start close
            // together from giving an extreme ratio.
            _sqrDeltaStart = Mathf.Max(e.SqrDelta(), 10000f);
            _fovStart = camera.fieldOfView;
        }

        public void OnPinch(PinchEventData e)
        {
            Vector2 avgPosition = e.AvgPosition();

            FocusZoomCenter((Vector3)avgPosition);
            float startFov = camera.fieldOfView;
            // FOV scales inversely with finger distance. Spreading from 200 to 400 px gives a
            // squared ratio of 40000 / 160000, whose root is 0.5, so FOV 20 becomes 10.
            camera.fieldOfView = Mathf.Clamp(_fovStart * Mathf.Sqrt(_sqrDeltaStart / e.SqrDelta()), MIN_FOV, MAX_FOV);
            UnfocusZoomCenter((Vector3)avgPosition);

            if (startFov != camera.fieldOfView)
            {
                SetFovFactor();
                ClampPosition(camera.transform.localPosition);
            }
        }

        public void OnEndPinch(PinchEventData e)
        {
        }
#endregion

        /// <summary>
        /// Returns a world-space point. It uses the current raycast when that hit this object, and
        /// otherwise searches every raycast under the pointer. It returns null when this object is
        /// not under the pointer.
        /// </summary>
        private Vector3?GetLocalWorldPosition(PointerEventData e)
        {
            if (e.pointerCurrentRaycast.gameObject == this.gameObject)
            {
                return e.pointerCurrentRaycast.worldPosition;
            }

            List<RaycastResult> raycastResults = new List<RaycastResult>();
            EventSystem.current.RaycastAll(e, raycastResults);
            foreach (RaycastResult rr in raycastResults)
            {
                if (rr.gameObject == this.gameObject)
                {
                    return rr.worldPosition;
                }
            }

            return null;
        }

        private void ClampPosition(Vector3 pos)
        {
            camera.transform.localPosition = new Vector3(
                        Mathf.Clamp(pos.x, _minClamp.x, _maxClamp.x),
                        Mathf.Clamp(pos.y, _minClamp.y, _maxClamp.y),
                        Mathf.Clamp(pos.z, _minClamp.z, _maxClamp.z)
                    );
        }

        private void SetFovFactor()
        {
            if (camera.fieldOfView < MIN_FOV || camera.fieldOfView > MAX_FOV)
            {
                Debug.LogWarning("fieldOfView = " + camera.fieldOfView + " [" + MIN_FOV + ", " + MAX_FOV + "]");
            }

            // k is 0 at MIN_FOV and 1 at MAX_FOV. At FOV 19, k = 14 / 28 = 0.5, which gives min
            // (-2, -1.5, 0) and max (2, 1.5, 0). Vector3.Lerp clamps k, so an FOV out of range
            // only logs a warning.
            float k = (camera.fieldOfView - MIN_FOV) / (MAX_FOV-MIN_FOV);
            _minClamp = Vector3.Lerp(BOUNDS_MIN_FOV.min, BOUNDS_MAX_FOV.min, k);
            _maxClamp = Vector3.Lerp(BOUNDS_MIN_FOV.max, BOUNDS_MAX_FOV.max, k);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsLocked() || IsAnimating())
            {
                return;
            }
            // A release that ends a drag is not treated as a tap.
            if (eventData.dragging)
            {
                return;
            }
            // Passes the object hit at pointer-down, not the one under the pointer at release.
            map.ProcessTouch(eventData.pointerPressRaycast.gameObject.transform);
        }
    }
}
