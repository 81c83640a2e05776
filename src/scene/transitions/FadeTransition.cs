/*
 * Fades the origin camera out, then leaves the origin, enters the target and snaps the target
 * camera to its state, then fades in without panning.
 */
using RSG;

namespace scene.transitions {
    public sealed class FadeTransition : ATransition {

        protected override IPromise DoRun(IViewState origin, IViewState target) {
            var originCam = origin.GetViewCamera();
            var targetCam = target.GetViewCamera();
            return originCam.FadeOut()
                .Then(() => {
                    origin.OnLeave(target);
                    target.OnEnter(origin);
                    target.GetViewCamera().SetState(target.GetCameraState());
                    return targetCam.FadeIn();
                });
        }
    }
}
