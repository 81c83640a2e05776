// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using System;

namespace UnityEngine
{
    // Writes to the console: messages to standard output, warnings and errors to standard error.
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message + " (" + context + ")");
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message + " (" + context + ")");
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);

        public static void Assert(bool condition)
        {
            if (!condition) LogError("Assertion failed");
        }
    }
}
