// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
namespace UnityEngine
{
    // There is no Java VM here: where an object is asked for, a blank AndroidJavaObject answers; else the type's default.
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        protected static T Blank<T>()
        {
            return typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) ? (T)(object)new AndroidJavaObject("java.lang.Object") : default;
        }

        public T Call<T>(string methodName, params object[] args) => Blank<T>();
        public T GetStatic<T>(string fieldName) => Blank<T>();
        public T CallStatic<T>(string methodName, params object[] args) => Blank<T>();
    }
}
