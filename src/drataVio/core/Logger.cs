/*
 * Forwards exceptions to Unity's console log, where their stack trace is shown.
 */
using System;

namespace drataVio.core
{
    public static class Logger
    {
        public static void LogException(Exception exception)
        {
            UnityEngine.Debug.LogException(exception);
        }
    }
}
