/*
 * One sign layer of the group logo editor. It steps a sign number from 1 to
 * ResourceHolder.logoGroupSignsNamed.Count, uses that number directly as the lookup key and shows
 * the matching sprite. User steps notify the parent editor.
 */
using scene;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.group {
    public class LogoSignSelector : MonoBehaviour {
        public Image imgLogo;
        public GroupLogoEditor parent;

        private int _active = 1;
        public int active { get { return _active; } }

        public void SetActive(int active) {
            _active = active;
            Refresh();
        }

        private void Refresh() {
            imgLogo.sprite = ResourceHolder.logoGroupSignsNamed[_active];
        }

        public void OnShowNextClick() {
            // With Count 10, next from 10 gives 1, and previous from 1 gives 10.
            _active = _active >= ResourceHolder.logoGroupSignsNamed.Count ? 1 : _active + 1;
            Refresh();
            parent.OnLayerUpdated();
        }

        public void OnShowPreviousClick() {
            _active = _active <= 1 ? ResourceHolder.logoGroupSignsNamed.Count : _active - 1;
            Refresh();
            parent.OnLayerUpdated();
        }
    }
}
