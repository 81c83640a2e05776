/*
 * View state base that pairs a view with a stored camera state. OnEnter activates the view, runs
 * the subclass hook and then a one-shot enter action. OnLeave runs its hook and deactivates the
 * view only when the target uses another view.
 */
using System;
using UnityEngine;

namespace scene {
	public abstract class AViewState : IViewState {

		protected readonly IView view;
		protected CameraState cameraState;

		protected abstract void DoEnter(IViewState origin);
		protected abstract void DoLeave(IViewState target);

		protected AViewState(IView view, CameraState cameraState) {
			this.view = view;
			this.cameraState = cameraState;
		}

		public CameraState GetCameraState() {
			return cameraState;
		}

		public IView GetView() {
			return view;
		}
		public ACameraController GetViewCamera() {
			return view.GetCamera();
		}

		/// <summary>
		/// Overwrites the stored camera state with the camera's current one and returns this same
		/// object, not a copy.
		/// </summary>
		public virtual IViewState MakeSnapshot() {
			cameraState = GetViewCamera().GetState();
			return this;
		}

		private Action customEnterAction;

		public void SetEnterAction(Action enter) {
			customEnterAction = enter;
		}

		public void OnEnter(IViewState origin) {
			view.SetActive(true);
			DoEnter(origin);
			if (customEnterAction != null) {
				customEnterAction();
				// Cleared after running, so a restore action set by GameController fires on one
				// re-entry only.
				customEnterAction = null;
			}
		}

		public void OnLeave(IViewState target) {
			DoLeave(target);
			if (view != target.GetView()) {
				view.SetActive(false);
			}
		}

		/// <summary>
		/// GameController sets this to mark a replacement state and swaps it in when this state is
		/// on top.
		/// </summary>
		public IViewState Updated { get; set; }

		public override string ToString() {
			var type = GetType();
			if (customEnterAction != null) {
				// A trailing asterisk marks a pending enter action. Nested types get their
				// declaring type as prefix, e.g. Outer.Inner*.
				return (type.IsNested ? type.DeclaringType.Name + "." : string.Empty) + type.Name + "*";
			}
			return (type.IsNested ? type.DeclaringType.Name + "." : string.Empty) + type.Name;
		}


	}
}
