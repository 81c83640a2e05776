// Stand-in for the C-Sharp-Promise library (RSG): a working replacement of what the game calls. See the README.
using System;

namespace RSG
{
    public class PromiseCancelledException : Exception
    {
        public PromiseCancelledException(string message) : base(message)
        {
        }
    }
}
