// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using System;

namespace UnityEngine
{
    // The host has no keyboard, mouse or touch screen of the game's: the player drives it by calls and pressed keys instead.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static string inputString = "";
        public static int touchCount => 0;
        // The key the player presses for the next frame only (down and up in it, as a device's back button), then released.
        public static KeyCode pressedKey;

        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == pressedKey;
        public static bool GetKeyUp(KeyCode key) => GetKeyDown(key);
        /// <summary>
        /// Always false, unlike Unity, which reports the button's press.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => false;
    }

    public enum KeyCode { None = 0, Escape = 27 }
}
