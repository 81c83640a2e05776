// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
namespace UnityEngine
{
    public class YieldInstruction
    {
        // Whether a coroutine that yielded this may go on.
        internal virtual bool Ready => true;
    }
}
