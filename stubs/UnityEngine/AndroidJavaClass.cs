// Stand-in for the Unity engine (UnityEngine): only what the game calls. See ../README.md.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
