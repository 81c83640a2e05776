// Stand-in for the C-Sharp-Promise library (RSG): a working replacement of what the game calls. See the README.
using System;

namespace RSG
{
    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }
}
