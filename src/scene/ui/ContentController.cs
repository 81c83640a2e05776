/*
 * Holds an inspector-assigned Window reference for other code to reach.
 */
using prefabs;
using UnityEngine;

namespace scene.ui {
    public class ContentController : MonoBehaviour {
        public Window window;
    }
}
