/*
 * Moves between two view states with a fade and a camera pan. The states are swapped (OnLeave,
 * then OnEnter) while the screen is faded out.
 */
using RSG;

namespace scene.transitions {
    public sealed class FadeAndPanTransition : ATransition {

        protected override IPromise DoRun(IViewState origin, IViewState target) {
            var originCam = origin.GetViewCamera();
            var targetCam = target.GetViewCamera();
            var viewActive = target.GetView().IsActive();
            
            // If the target view is already active, the pan starts at once alongside the fade-out.
            // Otherwise panning waits until after the swap and runs together with the fade-in.
            if(viewActive)
                return Promise.All(
                    targetCam.PanTo(target.GetCameraState()),
                    originCam.FadeOut().Then(() => {
                        origin.OnLeave(target);
                        target.OnEnter(origin);
                        return targetCam.FadeIn();
                    })
                );
            
            return originCam.FadeOut().Then(() => {
                origin.OnLeave(target);
                target.OnEnter(origin);
                return Promise.All(
                    targetCam.FadeIn(),
                    targetCam.PanTo(target.GetCameraState())
                );
            });
        }
    }
}
