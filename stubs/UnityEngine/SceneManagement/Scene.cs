// Stand-in for the Unity engine (UnityEngine.SceneManagement): only what the game calls. See the README.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal readonly int handle;

        internal Scene(int handle) { this.handle = handle; }

        public string name => SceneManager.NameOf(handle);
        public bool IsValid() => handle != 0;

        /// <summary>
        /// An invalid scene gives an empty array here, where Unity throws an ArgumentException.
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            var h = handle;
            return Object.live.OfType<GameObject>().Where(g => g.transform.parent == null && g._scene.handle == h && h != 0).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object o) => o is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }
}
