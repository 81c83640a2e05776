/*
 * View state used in transitions: links its view, camera and camera state, can snapshot itself,
 * and gets enter and leave callbacks naming the other state.
 */
using System;

namespace scene {
    public interface IViewState {
    	CameraState GetCameraState();
		IView GetView();
		ACameraController GetViewCamera();

    	IViewState Updated { get; set; }

        IViewState MakeSnapshot();

        void OnEnter(IViewState origin);
        void OnLeave(IViewState target);

        void SetEnterAction(Action enter);
    }
}
