/*
 * Base for pages shown in windows: subclasses give a title, and the default Close hides the window
 * silently. The size comes from the RectTransform.
 */
using drataVio.scene;
using UnityEngine;

namespace prefabs {

    public abstract class Page : MonoBehaviour {

        public bool IsInstantiated() {
            // A prefab asset that isn't placed in a scene has a scene with no name.
            return gameObject.scene.name != null;
        }

        public virtual Rect GetDimensions() {
            return ((RectTransform) transform).rect;
        }

        public virtual void Close() {
            Window.HideSilently();
        }

        public abstract string GetTitle();

    }
}
