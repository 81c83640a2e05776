// Stand-in for the Unity engine (UnityEngine.Assertions): the game names the namespace and calls none of it. See the README.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
