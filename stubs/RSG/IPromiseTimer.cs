// Stand-in for the C-Sharp-Promise library (RSG): a working replacement of what the game calls. See the README.
using System;

namespace RSG
{
    public interface IPromiseTimer
    {
        IPromise WaitFor(float seconds);
        IPromise WaitUntil(Func<TimeData, bool> predicate);
        IPromise WaitWhile(Func<TimeData, bool> predicate);
        void Update(float deltaTime);
        bool Cancel(IPromise promise);
    }
}
