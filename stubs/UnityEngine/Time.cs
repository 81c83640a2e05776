// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using System.Diagnostics;

namespace UnityEngine
{
    // Plain values that the frame loop advances.
    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();

        public static float time, deltaTime, unscaledTime, timeScale = 1f;
        public static int frameCount;
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
    }
}
