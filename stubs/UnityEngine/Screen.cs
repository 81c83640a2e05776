// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static float dpi = 160f;
        public static Rect safeArea => new Rect(0f, 0f, width, height);
    }
}
