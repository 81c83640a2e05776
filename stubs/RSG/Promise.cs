// Stand-in for the C-Sharp-Promise library (RSG): a working replacement of what the game calls. See the README.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RSG
{
    // Handlers run synchronously when the promise settles, or at once when it has already settled.
    public class Promise : IPromise, IPendingPromise
    {
        public static event EventHandler<ExceptionEventArgs> UnhandledException;

        private List<KeyValuePair<Action, Action<Exception>>> _handlers = new List<KeyValuePair<Action, Action<Exception>>>();
        private Exception _error;

        public PromiseState CurState { get; private set; }

        public static IPromise Resolved()
        {
            var promise = new Promise();
            promise.Resolve();
            return promise;
        }

        public static IPromise Rejected(Exception ex)
        {
            var promise = new Promise();
            promise.Reject(ex);
            return promise;
        }

        public static IPromise All(params IPromise[] promises)
        {
            return All((IEnumerable<IPromise>)promises);
        }

        public static IPromise All(IEnumerable<IPromise> promises)
        {
            var list = promises.ToList();
            var result = new Promise();
            var left = list.Count;
            if (left == 0)
            {
                result.Resolve();
            }
            foreach (var promise in list)
            {
                promise.Then(() =>
                {
                    if (--left == 0 && result.CurState == PromiseState.Pending)
                    {
                        result.Resolve();
                    }
                }, ex =>
                {
                    if (result.CurState == PromiseState.Pending)
                    {
                        result.Reject(ex);
                    }
                });
            }
            return result;
        }

        public static IPromise Race(params IPromise[] promises)
        {
            if (promises.Length == 0)
            {
                // An empty list throws ArgumentException in this stub, unlike RSG, which throws
                // InvalidOperationException.
                throw new ArgumentException("Race needs at least one promise.", nameof(promises));
            }
            var result = new Promise();
            foreach (var promise in promises)
            {
                promise.Then(() =>
                {
                    if (result.CurState == PromiseState.Pending)
                    {
                        result.Resolve();
                    }
                }, ex =>
                {
                    if (result.CurState == PromiseState.Pending)
                    {
                        result.Reject(ex);
                    }
                });
            }
            return result;
        }

        public static IPromise Sequence(params Func<IPromise>[] fns)
        {
            return Sequence((IEnumerable<Func<IPromise>>)fns);
        }

        public static IPromise Sequence(IEnumerable<Func<IPromise>> fns)
        {
            return fns.Aggregate(Resolved(), (prev, fn) => prev.Then(fn));
        }

        internal static void PropagateUnhandledException(object sender, Exception ex)
        {
            UnhandledException?.Invoke(sender, new ExceptionEventArgs(ex));
        }

        // Runs action; an exception it throws rejects result.
        internal static void Guard(IRejectable result, Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                result.Reject(ex);
            }
        }

        public void Resolve()
        {
            Settle(PromiseState.Resolved, null);
        }

        public void Reject(Exception ex)
        {
            Settle(PromiseState.Rejected, ex ?? throw new ArgumentNullException(nameof(ex)));
        }

        private void Settle(PromiseState state, Exception ex)
        {
            if (CurState != PromiseState.Pending)
            {
                throw new InvalidOperationException("The promise is already " + CurState.ToString().ToLowerInvariant() + ".");
            }
            CurState = state;
            _error = ex;
            var handlers = _handlers;
            _handlers = null;
            foreach (var handler in handlers)
            {
                Subscribe(handler.Key, handler.Value);
            }
        }

        private void Subscribe(Action onResolved, Action<Exception> onRejected)
        {
            if (CurState == PromiseState.Pending)
            {
                _handlers.Add(new KeyValuePair<Action, Action<Exception>>(onResolved, onRejected));
            }
            else if (CurState == PromiseState.Resolved)
            {
                onResolved();
            }
            else
            {
                onRejected(_error);
            }
        }

        private void Subscribe(IRejectable result, Action onResolved, Action<Exception> onRejected)
        {
            Subscribe(() => Guard(result, onResolved), ex => Guard(result, () => onRejected(ex)));
        }

        public IPromise Then(Action onResolved)
        {
            var result = new Promise();
            Subscribe(result, () => { onResolved(); result.Resolve(); }, result.Reject);
            return result;
        }

        public IPromise Then(Action onResolved, Action<Exception> onRejected)
        {
            var result = new Promise();
            Subscribe(result, () => { onResolved(); result.Resolve(); }, ex => { onRejected(ex); result.Resolve(); });
            return result;
        }

        public IPromise Then(Func<IPromise> onResolved)
        {
            var result = new Promise();
            Subscribe(result, () => onResolved().Then(result.Resolve, result.Reject), result.Reject);
            return result;
        }

        public IPromise<C> Then<C>(Func<IPromise<C>> onResolved)
        {
            var result = new Promise<C>();
            Subscribe(result, () => onResolved().Then(result.Resolve, result.Reject), result.Reject);
            return result;
        }

        public IPromise Catch(Action<Exception> onRejected)
        {
            var result = new Promise();
            Subscribe(result, result.Resolve, ex => { onRejected(ex); result.Resolve(); });
            return result;
        }

        public void Done()
        {
            Subscribe(() => { }, ex => PropagateUnhandledException(this, ex));
        }

        public void Done(Action onResolved)
        {
            Then(onResolved).Done();
        }
    }
}
