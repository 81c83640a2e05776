/*
 * Abstract base for one panel section: Prepare stores a type key, activates the GameObject, then
 * calls the subclass's Refresh to redraw for that key.
 */
using UnityEngine;

namespace prefabs {
    public abstract class AOutpostSection : MonoBehaviour {
        protected string _type;

        public void Prepare(string type) {
            _type = type;
            gameObject.SetActive(true);
            Refresh();
        }

        public void Disable() {
            gameObject.SetActive(false);
        }

        public abstract void Refresh();
    }
}
