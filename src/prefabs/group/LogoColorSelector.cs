/*
 * One color layer of the group logo editor. It steps a 0-based index through Group.LOGO_COLOR with
 * wraparound and tints imgLogo. User steps notify the parent editor, while SetActive calls from
 * the parent do not.
 */
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.group {
    public class LogoColorSelector : MonoBehaviour {
        public Image imgLogo;
        public GroupLogoEditor parent;

        private int _active = 1;
        public int active { get { return _active; } }

        public void SetActive(int active) {
            _active = active;
            Refresh();
        }

        private void Refresh() {
            imgLogo.color = drataVio.models.Group.LOGO_COLOR[_active];
        }

        public void OnShowNextClick() {
            // With 8 colors, going forward from 7 wraps to 0, and going back from 0 wraps to 7.
            _active = _active >= drataVio.models.Group.LOGO_COLOR.Length - 1 ? 0 : _active + 1;
            Refresh();
            parent.OnLayerUpdated();
        }

        public void OnShowPreviousClick() {
            _active = _active <= 0 ? drataVio.models.Group.LOGO_COLOR.Length - 1 : _active - 1;
            Refresh();
            parent.OnLayerUpdated();
        }
    }
}
