// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
