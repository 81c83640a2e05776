// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
}
