/*
 * Swaps the view states at once, then pans the target camera; the returned promise follows the
 * pan.
 */
using RSG;

namespace scene.transitions {
    public sealed class PanTransition : ATransition {
        
        protected override IPromise DoRun(IViewState origin, IViewState target) {
            origin.OnLeave(target);
            target.OnEnter(origin);
            return target.GetViewCamera().PanTo(target.GetCameraState());
        }
    }
}
