// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
namespace UnityEngine
{
    public struct Touch
    {
        public TouchPhase phase;
        public int tapCount;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
}
