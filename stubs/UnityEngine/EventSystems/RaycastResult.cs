// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector3 worldPosition;
    }
}
