// Stand-in for the C-Sharp-Promise library (RSG): a working replacement of what the game calls. See the README.
using System;
using System.Collections.Generic;

namespace RSG
{
    // Handlers run synchronously when the promise settles, or at once when it has already settled.
    public class Promise<T> : IPromise<T>, IPendingPromise<T>
    {
        private List<KeyValuePair<Action<T>, Action<Exception>>> _handlers = new List<KeyValuePair<Action<T>, Action<Exception>>>();
        private T _value;
        private Exception _error;

        private PromiseState _state;

        public static IPromise<T> Resolved(T value)
        {
            var promise = new Promise<T>();
            promise.Resolve(value);
            return promise;
        }

        public static IPromise<T> Rejected(Exception ex)
        {
            var promise = new Promise<T>();
            promise.Reject(ex);
            return promise;
        }

        public void Resolve(T value)
        {
            Settle(PromiseState.Resolved, value, null);
        }

        public void Reject(Exception ex)
        {
            Settle(PromiseState.Rejected, default, ex ?? throw new ArgumentNullException(nameof(ex)));
        }

        private void Settle(PromiseState state, T value, Exception ex)
        {
            if (_state != PromiseState.Pending)
            {
                // Settling a second time throws InvalidOperationException in this stub, whereas
                // the RSG library throws its own PromiseStateException.
                throw new InvalidOperationException("The promise is already " + _state.ToString().ToLowerInvariant() + ".");
            }
            _state = state;
            _value = value;
            _error = ex;
            var handlers = _handlers;
            _handlers = null;
            foreach (var handler in handlers)
            {
                Subscribe(handler.Key, handler.Value);
            }
        }

        private void Subscribe(Action<T> onResolved, Action<Exception> onRejected)
        {
            if (_state == PromiseState.Pending)
            {
                _handlers.Add(new KeyValuePair<Action<T>, Action<Exception>>(onResolved, onRejected));
            }
            else if (_state == PromiseState.Resolved)
            {
                onResolved(_value);
            }
            else
            {
                onRejected(_error);
            }
        }

        private void Subscribe(IRejectable result, Action<T> onResolved, Action<Exception> onRejected)
        {
            Subscribe(v => Promise.Guard(result, () => onResolved(v)), ex => Promise.Guard(result, () => onRejected(ex)));
        }

        public IPromise Then(Action<T> onResolved)
        {
            var result = new Promise();
            Subscribe(result, v => { onResolved(v); result.Resolve(); }, result.Reject);
            return result;
        }

        public IPromise Then(Action<T> onResolved, Action<Exception> onRejected)
        {
            var result = new Promise();
            Subscribe(result, v => { onResolved(v); result.Resolve(); }, ex => { onRejected(ex); result.Resolve(); });
            return result;
        }

        public IPromise<C> Then<C>(Func<T, IPromise<C>> onResolved)
        {
            var result = new Promise<C>();
            Subscribe(result, v => onResolved(v).Then(result.Resolve, result.Reject), result.Reject);
            return result;
        }

        public void Done()
        {
            // A rejection that reaches Done goes to Promise.PropagateUnhandledException, as with
            // the library's unhandled-exception event.
            Subscribe(v => { }, ex => Promise.PropagateUnhandledException(this, ex));
        }

        public void Done(Action<T> onResolved)
        {
            Then(onResolved).Done();
        }

        public void Done(Action<T> onResolved, Action<Exception> onRejected)
        {
            Then(onResolved, onRejected).Done();
        }
    }
}
