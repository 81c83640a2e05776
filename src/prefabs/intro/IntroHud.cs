/*
 * Keeps at most one intro overlay active: ShowOverlay first hides the one held in _current, then
 * activates the first serialized overlay whose Type matches, and HideCurrentOverlay deactivates it
 * and clears _current.
 */
using System;
using UnityEngine;
using drataVio.core;

namespace prefabs.intro
{
    // Shows one intro overlay at a time
    public class IntroHud : MonoBehaviour
    {
        [SerializeField] private IntroOverlay[] _overlays;

        private IntroOverlay _current;

        public void ShowOverlay(IntroOverlay.OverlayType type)
        {
            HideCurrentOverlay();
            _current = Array.Find(_overlays, (e) => e.Type == type);
            // Array.Find gives null when no overlay has this type, and the throw then comes with
            // the previous overlay already hidden, so none is shown.
            if (_current == null)
            {
                throw new ArgumentException("no intro overlay " + type);
            }
            _current.SetActive(true);
        }

        public void HideCurrentOverlay()
        {
            if (_current == null)
            {
                return;
            }
            _current.SetActive(false);
            _current = null;
        }
    }
}
