// Stand-in for the Unity engine (UnityEngine.Rendering): only what the game calls. See the README.
namespace UnityEngine.Rendering
{
    public enum IndexFormat
    {
        UInt16,
        UInt32
    }
}
