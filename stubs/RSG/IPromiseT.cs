// Stand-in for the C-Sharp-Promise library (RSG): a working replacement of what the game calls. See the README.
using System;

namespace RSG
{
    public interface IPromise<T>
    {
        IPromise Then(Action<T> onResolved);
        IPromise Then(Action<T> onResolved, Action<Exception> onRejected);
        IPromise<C> Then<C>(Func<T, IPromise<C>> onResolved);
        void Done();
        void Done(Action<T> onResolved);
        void Done(Action<T> onResolved, Action<Exception> onRejected);
    }
}
