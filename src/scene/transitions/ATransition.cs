/*
 * Base for view transitions; Run logs any rejection from the subclass's DoRun through
 * Debug.LogError.
 */
using RSG;
using UnityEngine;

namespace scene.transitions {
    public abstract class ATransition : ITransition {

        protected abstract IPromise DoRun(IViewState origin, IViewState target);

        public IPromise Run(IViewState origin, IViewState target) => DoRun(origin, target).Catch(Debug.LogError);
    }
}
