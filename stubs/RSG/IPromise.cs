// Stand-in for the C-Sharp-Promise library (RSG): a working replacement of what the game calls. See the README.
using System;

namespace RSG
{
    public interface IPromise
    {
        IPromise Then(Action onResolved);
        IPromise Then(Action onResolved, Action<Exception> onRejected);
        IPromise Then(Func<IPromise> onResolved);
        IPromise<C> Then<C>(Func<IPromise<C>> onResolved);
        IPromise Catch(Action<Exception> onRejected);
        void Done();
        void Done(Action onResolved);
    }
}
