// Stand-in for the Unity engine (UnityEngine): only what the game calls. See ../README.md.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector3 worldPosition;
    }
}
