// Stand-in for the Unity engine (UnityEngine): only what the game calls. See ../README.md.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Transform transform { get; set; }
    }
}
