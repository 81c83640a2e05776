/*
 * Base camera controller that moves a camera between CameraState values, either at once through
 * SetState or step by step through PanTo on the app's promise timer. _animationPromise is non-null
 * only while a pan runs. Both paths end by storing the new state, moving the sound controller to
 * the camera and calling the OnCameraReady listeners.
 */
using System;
using scene.ui;
using UnityEngine;

namespace scene {

	public abstract class ACameraController : MonoBehaviour {

		public delegate void OnCameraReadyDelegate(Camera camera);

		private OnCameraReadyDelegate _onCameraReady;

		public event OnCameraReadyDelegate OnCameraReady {
			add {
				_onCameraReady += value;
				// fire immediately if there's no animation
				if (_animationPromise == null) {
					value(camera);
				}
			}
			remove { _onCameraReady -= value; }
		}

		public Camera camera;
		private CameraState _currentState;

		public ScreenFader ScreenFader {
			get { return UiController.fader; }
		}

		private RSG.IPromise _animationPromise;

		public bool IsAnimating() {
			return _animationPromise != null;
		}

		public bool IsLocked() {
			return _currentState.locked;
		}

		public RSG.IPromise FadeOut() {
			return ScreenFader.FadeOut();
		}

		public RSG.IPromise FadeIn() {
			return ScreenFader.FadeIn();
		}

		public RSG.IPromise FadeOutIn() {
			return FadeOut().Then(FadeIn);
		}

		public RSG.IPromise PanTo(CameraState target) {
			_animationPromise = drataVio.App.promiseTimer.WaitUntil(DoPanTo(target));

			// The target becomes the stored state only after the pan finishes, so IsLocked and the
			// stored part of GetState still reflect the origin while the pan runs.
			return _animationPromise.Then(() => {
				_currentState = target;
				MoveSoundController();
				_animationPromise = null;
				if (_onCameraReady != null) {
					_onCameraReady(camera);
				}
			});
		}

		private Func<RSG.TimeData, bool> DoPanTo(CameraState target) {
			var origin = new CameraState(camera, _currentState);
			var progress = 0f;
			return time => {
				// Example: animationSpeed 2 with a 0.1 s frame adds 0.2 per frame, so the pan ends
				// after five frames. Unity's Lerp clamps its factor, so an overshoot past 1 still
				// lands on the target.
				progress += origin.animationSpeed*time.deltaTime;
				camera.transform.localRotation = Quaternion.Lerp(origin.rotation, target.rotation, progress);
				camera.transform.localPosition = Vector3.Lerp(origin.position, target.position, progress);
				camera.fieldOfView = Mathf.Lerp(origin.fieldOfView, target.fieldOfView, progress);
				return progress >= 1f;
			};
		}

		public virtual void SetState(CameraState state) {
			// Cancels a running pan so its interpolation stops writing to the camera, then applies
			// the state at once.
			if (_animationPromise != null) {
				drataVio.App.promiseTimer.Cancel(_animationPromise);
				_animationPromise = null;
			}
			camera.transform.localPosition = state.position;
			camera.transform.localRotation = state.rotation;
			camera.fieldOfView = state.fieldOfView;
			_currentState = state;
			MoveSoundController();
			if (_onCameraReady != null) {
				_onCameraReady(camera);
			}
		}

		private void MoveSoundController() {
			scene.audio.SoundController.Move(camera.transform.position);
		}

		public CameraState GetState() {
			return new CameraState(camera, _currentState);
		}

		public void IgnoreLayers(params string[] layersToIgnore) {
			// Clears the bits of the named layers from the culling mask; UnignoreLayers sets them
			// again.
			camera.cullingMask &= ~LayerMask.GetMask(layersToIgnore);
		}

		public void UnignoreLayers(params string[] layersToShow) {
			camera.cullingMask |= LayerMask.GetMask(layersToShow);
		}

	}
}
