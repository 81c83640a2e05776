// Stand-in for the Unity engine (UnityEngine.SceneManagement): only what the game calls. See the README.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
}
