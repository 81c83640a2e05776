/*
 * Swaps the view states and snaps the target camera at once, returning an already-resolved
 * promise.
 */
using RSG;

namespace scene.transitions {
    public sealed class InstantTransition : ATransition {

        protected override IPromise DoRun(IViewState origin, IViewState target) {
            origin.OnLeave(target);
            target.OnEnter(origin);
            target.GetViewCamera().SetState(target.GetCameraState());
            return Promise.Resolved();
        }
    }
}
