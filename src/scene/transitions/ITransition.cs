/*
 * Runs a transition from one view state to another asynchronously, returning a promise.
 */
using RSG;

namespace scene.transitions {
	public interface ITransition {

		IPromise Run(IViewState origin, IViewState target);

	}
}
