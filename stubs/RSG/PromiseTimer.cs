// Stand-in for the C-Sharp-Promise library (RSG): a working replacement of what the game calls. See the README.
using System;
using System.Collections.Generic;

namespace RSG
{
    // Settles its promises from Update(deltaTime), which the caller runs once a frame.
    public class PromiseTimer : IPromiseTimer
    {
        private class Wait
        {
            public Func<TimeData, bool> predicate;
            public float startTime;
            public int startUpdates;
            public Promise promise;
        }

        private readonly List<Wait> _waiting = new List<Wait>();
        private float _time;
        private int _updates;

        public IPromise WaitFor(float seconds)
        {
            return WaitUntil(t => t.elapsedTime >= seconds);
        }

        public IPromise WaitWhile(Func<TimeData, bool> predicate)
        {
            return WaitUntil(t => !predicate(t));
        }

        public IPromise WaitUntil(Func<TimeData, bool> predicate)
        {
            var wait = new Wait { predicate = predicate, startTime = _time, startUpdates = _updates, promise = new Promise() };
            _waiting.Add(wait);
            return wait.promise;
        }

        public bool Cancel(IPromise promise)
        {
            var index = _waiting.FindIndex(w => w.promise == promise);
            if (index < 0)
            {
                return false;
            }
            var wait = _waiting[index];
            _waiting.RemoveAt(index);
            wait.promise.Reject(new PromiseCancelledException("Promise was cancelled by user."));
            return true;
        }

        public void Update(float deltaTime)
        {
            _time += deltaTime;
            _updates++;
            foreach (var wait in _waiting.ToArray())
            {
                if (!_waiting.Contains(wait))
                {
                    continue;
                }
                var data = new TimeData { elapsedTime = _time - wait.startTime, deltaTime = deltaTime, elapsedUpdates = _updates - wait.startUpdates };
                bool done;
                try
                {
                    done = wait.predicate(data);
                }
                catch (Exception ex)
                {
                    _waiting.Remove(wait);
                    wait.promise.Reject(ex);
                    continue;
                }
                if (done)
                {
                    _waiting.Remove(wait);
                    wait.promise.Resolve();
                }
            }
        }
    }
}
