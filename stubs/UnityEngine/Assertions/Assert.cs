// Stand-in for the Unity engine (UnityEngine.Assertions): only what the game calls. See the README.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition, string message = null)
        {
            if (!condition) Debug.LogError("Assertion failed. " + message);
        }
    }
}
