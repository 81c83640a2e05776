using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    // A scrolled list that tells its subclass whether it is scrolled to its end (eod): to fetch the next chunk there
    public abstract class InfiniteScroller : MonoBehaviour {
        /// <summary>
        /// Within 1% of the end counts as the end.
        /// </summary>
        const float EOD_MARGIN = 0.01f;

        public ScrollRect scrollRect;

        protected void Awake() {
            // Every scroll movement checks the end. OnEod can therefore fire many times in a row,
            // and subclasses must tolerate repeated calls.
            scrollRect.onValueChanged.AddListener(position => CheckEod());
        }

        protected virtual void OnEnable() {
            ShowEntries();
        }

        // nothing to release here; subclasses undo what their OnEnable registered
        protected virtual void OnDisable() {
        }

        // at the bottom, or at the right end of a horizontal list
        protected bool IsAtEnd() {
            // The normalized vertical position runs from 1 at the top to 0 at the bottom, so the
            // two axes test opposite values.
            return scrollRect.vertical
                ? scrollRect.verticalNormalizedPosition <= EOD_MARGIN
                : scrollRect.horizontalNormalizedPosition >= 1f - EOD_MARGIN;
        }

        protected void CheckEod() {
            if (IsAtEnd()) OnEod();
            else OnNotEod();
        }

        protected virtual void OnEod() {
        }

        protected virtual void OnNotEod() {
        }

        public void ScrollDown() {
            if (scrollRect.vertical) scrollRect.verticalNormalizedPosition = 0f;
            else scrollRect.horizontalNormalizedPosition = 1f;
            // Checked here too, so OnEod or OnNotEod runs right away rather than on the next
            // scroll event.
            CheckEod();
        }

        protected void ScrollToStart() {
            if (scrollRect.vertical) scrollRect.verticalNormalizedPosition = 1f;
            else scrollRect.horizontalNormalizedPosition = 0f;
            CheckEod();
        }

        protected abstract void ShowEntries();
    }
}
