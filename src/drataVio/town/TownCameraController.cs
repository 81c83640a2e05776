using drataVio.core;
using scene;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.Cameras;

namespace drataVio.town
{
	/// <summary>
	/// Pans by drag and zooms by scroll or pinch within FOV 25 to 45. Position bounds, tilt and
	/// height follow the zoom.
	/// </summary>
	public class TownCameraController : ATownCameraController, IScrollHandler, IPinchAndDragHandler, IPointerClickHandler
	{
		#region STATES
		//DEFAULT
		public static readonly CameraState STATE_DEFAULT = new CameraState(new Vector3(7.5f, 40f, -37f), Quaternion.Euler(42f, 0f, 0f), 45f, 1.8f);
		//EVENTS
		public static readonly CameraState STATE_BATTLE_DEFENSE = new CameraState(new Vector3(5.87f, 2.91f, -20.8f), Quaternion.Euler(4.8f, 0f, 0f), 20f, 1.8f, true);
		//INTRO
		public static readonly CameraState STATE_INTRO_START = new CameraState(new Vector3(-45f, 54.62f, -191.65f), Quaternion.Euler(17.177f, 19.35f, -1.52f), 13f, 1.8f, true);
		public static readonly CameraState STATE_INTRO_SHIP = new CameraState(new Vector3(8.6f, 27.03f, -123.88f), Quaternion.Euler(14.541f, 19.856f, 0.91f), 12f, 1.8f, true);
		#endregion

		#region LAYERS
		public const string IGNORE_DURING_VISIT_LAYER = "ignoreDuringVisit";
		public const string IGNORE_DURING_VISIT_AND_INTRO_LAYER = "ignoreDuringVisitAndIntro";
		#endregion

		#region BOUNDS
		/// <summary>
		/// Zoom range. SetFovFactor maps it onto 0..1.
		/// </summary>
		private const float MAX_FOV = 45f;
		private const float MIN_FOV = 25f;
		
		/// <summary>
		/// Position bounds at each end of the zoom. The y size is 0, so the y clamp collapses to
		/// the centre height. At MAX_FOV the limits are x -17..34 and z -87..-5 at y 40.
		/// </summary>
		private static readonly Bounds BOUNDS_MAX_FOV = new Bounds(new Vector3(8.5f, 40f, -46f), new Vector3(51f, 0f, 82f));
		private static readonly Bounds BOUNDS_MIN_FOV = new Bounds(new Vector3(6f, 35f, -66.5f), new Vector3(72f, 0f, 87f));

		/// <summary>
		/// Tilt runs from 27° fully zoomed in to 42° at the widest. 42° matches STATE_DEFAULT.
		/// </summary>
		private static readonly Quaternion ANGLE_MAX_FOV = Quaternion.Euler(42f, 0f, 0f);
		private static readonly Quaternion ANGLE_MIN_FOV = Quaternion.Euler(27f, 0f, 0f);
		#endregion

		public Camera depthCamera;
		private static readonly Plane groundPlane = new Plane(Vector3.up, Vector3.zero);

		private Vector3 _startMovePosition;
		private Vector3 _startLocalCameraPosition;
		private Vector3 _minClamp;
		private Vector3 _maxClamp;

		private float _sqrDeltaStart;
		private float _fovStart;
		
		private void Start()
		{
			// Factors are recomputed whenever the camera reports it is ready, not only here.
			SetState(STATE_DEFAULT);
			OnCameraReady += UpdateScalesAndFactors;
		}
		
		#region MOVE
		public void OnBeginDrag(PointerEventData e)
		{
			if (IsLocked())
			{
				e.pointerDrag = null;
				return;
			}

			Vector3? position = GetLocalWorldPosition(e);

			// Without a hit on this object the drag is dropped, so no OnDrag follows.
			if (position == null)
			{
				e.pointerDrag = null;
				return;
			}

			// Stored in camera-local space so later drag points are measured in the same frame.
			_startMovePosition = camera.transform.InverseTransformPoint(position.Value);
			_startLocalCameraPosition = camera.transform.localPosition;
		}

		public void OnDrag(PointerEventData e)
		{
			Vector3? position = GetLocalWorldPosition(e);

			if (position == null)
			{
				e.pointerDrag = null;
				return;
			}

			Vector3 movePosition = camera.transform.InverseTransformPoint(position.Value);
			// The offset is applied from the start position rather than summed per frame. The
			// camera moves opposite to the pointer, keeping the grabbed point under it.
			ClampPosition(_startLocalCameraPosition + (_startMovePosition - movePosition));
		}
		
		public void OnEndDrag(PointerEventData e)
		{
		}

		/// <summary>
		/// Moves the camera so the ground point under zoomCenter sits at the safe-area centre. Must
		/// run before the FOV change, with UnfocusZoomCenter after it.
		/// </summary>
		private void FocusZoomCenter(Vector3 zoomCenter)
		{
			Vector3 screenCenter = groundPlane.GetIntersection(camera.ScreenPointToRay(Screen.safeArea.center));
			Vector3 origin = groundPlane.GetIntersection(camera.ScreenPointToRay(zoomCenter));
			camera.transform.position += origin - screenCenter;
		}

		/// <summary>
		/// Shifts back using the post-zoom projection, so the ground point under the pointer stays
		/// put while zooming.
		/// </summary>
		private void UnfocusZoomCenter(Vector3 zoomCenter)
		{
			Vector3 origin = groundPlane.GetIntersection(camera.ScreenPointToRay(zoomCenter));
			Vector3 screenCenter = groundPlane.GetIntersection(camera.ScreenPointToRay(Screen.safeArea.center));
			camera.transform.position += screenCenter - origin;
		}
		#endregion
		
		#region ZOOM
		public void OnScroll(PointerEventData e)
		{
			if (IsLocked())
				return;

			FocusZoomCenter(e.position);

			float fov = camera.fieldOfView;

			// Scrolling up lowers the FOV, which zooms in, by 1 degree per scroll unit.
			camera.fieldOfView = Mathf.Clamp(camera.fieldOfView - e.scrollDelta.y, MIN_FOV, MAX_FOV);
			
			// The depth camera's FOV is kept equal to the main camera's.
			depthCamera.fieldOfView = camera.fieldOfView;

			UnfocusZoomCenter(e.position);

			// Bounds, tilt and height are recomputed only when the FOV really changed, not when it
			// is already pinned at a limit.
			if (fov != camera.fieldOfView)
			{
				SetFovFactor();
				ClampPosition(camera.transform.localPosition);
			}
		}

		public void OnBeginPinch(PinchEventData e)
		{
			if (IsLocked())
			{
				e.First.pointerDrag = null;
				e.Second.pointerDrag = null;
				return;
			}

			// A floor of 10000 (100 px squared) keeps the ratio from exploding when the fingers
			// start close together.
			_sqrDeltaStart = Mathf.Max(e.SqrDelta(), 10000f);
			_fovStart = camera.fieldOfView;
		}

		public void OnPinch(PinchEventData e)
		{
			Vector2 zoomCenter = e.AvgPosition();
			
			FocusZoomCenter(zoomCenter);

			float fov = camera.fieldOfView;

			// The FOV scales with start distance over current distance, always measured from the
			// pinch start. Example: 100 px growing to 200 px halves the FOV, so 40 becomes 20,
			// which clamps to 25. A zero current distance yields infinity, which clamps to 45.
			camera.fieldOfView = Mathf.Clamp(_fovStart * Mathf.Sqrt(_sqrDeltaStart / e.SqrDelta()), MIN_FOV, MAX_FOV);
			
			depthCamera.fieldOfView = camera.fieldOfView;

			UnfocusZoomCenter(zoomCenter);

			if (fov != camera.fieldOfView)
			{
				SetFovFactor();
				ClampPosition(camera.transform.localPosition);
			}
		}

		public void OnEndPinch(PinchEventData e)
		{
		}
		#endregion

		public void OnPointerClick(PointerEventData e)
		{
			// A click that ends a drag is ignored, so panning does not tap the town.
			if (!IsLocked() && !e.dragging) Controllers.town.ProcessTouch(e.position);
		}

		#region AUX FUNCTIONS
		/// <summary>
		/// Uses the current raycast if it hit this object. Otherwise it raycasts everything to find
		/// this object under others. Returns null if this object was not hit.
		/// </summary>
		private Vector3? GetLocalWorldPosition(PointerEventData e)
		{
			if (e.pointerCurrentRaycast.gameObject == gameObject)
				return e.pointerCurrentRaycast.worldPosition;

			var results = new System.Collections.Generic.List<RaycastResult>();
			EventSystem.current.RaycastAll(e, results);
			
			foreach (var result in results)
				if (result.gameObject == gameObject)
					return result.worldPosition;

			return null;
		}

		private void UpdateScalesAndFactors(Camera c)
		{
			if (IsLocked())
				return;
			
			SetFovFactor();
		}

		private void ClampPosition(Vector3 pos)
		{
			camera.transform.localPosition = new Vector3(
				Mathf.Clamp(pos.x, _minClamp.x, _maxClamp.x),
				Mathf.Clamp(pos.y, _minClamp.y, _maxClamp.y),
				Mathf.Clamp(pos.z, _minClamp.z, _maxClamp.z));
		}

		private void SetFovFactor()
		{
			if (camera.fieldOfView < MIN_FOV || camera.fieldOfView > MAX_FOV)
				Debug.LogWarning("fieldOfView = " + camera.fieldOfView + " [" + MIN_FOV + ", " + MAX_FOV + "]");
			
			// 0 at FOV 25 and 1 at FOV 45. FOV 35 gives 0.5, about 34.5° of tilt and height 37.5.
			// Out-of-range FOVs only warn, since these Lerps clamp the factor to 0..1.
			float factor = (camera.fieldOfView - MIN_FOV) / (MAX_FOV - MIN_FOV);

			_minClamp = Vector3.Lerp(BOUNDS_MIN_FOV.min, BOUNDS_MAX_FOV.min, factor);
			_maxClamp = Vector3.Lerp(BOUNDS_MIN_FOV.max, BOUNDS_MAX_FOV.max, factor);

			//Rotation
			camera.transform.localRotation = Quaternion.Lerp(ANGLE_MIN_FOV, ANGLE_MAX_FOV, factor);
			var pos = camera.transform.localPosition;
			// Height follows the bounds centres. With a y size of 0 this equals the y clamp value.
			pos.y = Mathf.Lerp(BOUNDS_MIN_FOV.center.y, BOUNDS_MAX_FOV.center.y, factor);
			camera.transform.localPosition = pos;
		}

		/// <summary>
		/// Called by name through Invoke from TownController.BattleDefenseState. Renaming it breaks
		/// that call without a compile error.
		/// </summary>
		private void EnableHandheldCam()
		{
			camera.GetComponent<HandHeldCam>().enabled = true;
		}

		public override void SetState(CameraState state)
		{
			base.SetState(state);
			// The base sets up the main camera. The depth camera only gets the state's FOV here.
			depthCamera.fieldOfView = state.fieldOfView;
		}
	
		#endregion
	}
}
