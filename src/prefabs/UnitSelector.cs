/*
 * One unit type's button on a HUD, showing the assigned count on a slider. SetSlider fills the
 * count and the maximum and hides the slider at zero. Select swaps the sprite, Enable sets
 * interactivity with full or half alpha, and Reset returns the button to unselected and enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using drataVio.core;

namespace prefabs {
    public class UnitSelector : MonoBehaviour {
        public Button button;
        public Image iconImage;
        public Slider slider;
        public Sprite defaultSprite;
        public Sprite activeSprite;

        public Text amount;

        public Animator actionEffect;

        /// <summary>
        /// Reads the slider, so it reflects the last value set through SetSlider.
        /// </summary>
        public bool HasAssignedUnits { get { return slider.value > 0; } }

        public void SetSlider(int value, int maxValue) {
            slider.SetActive(value > 0);
            // The maximum is set before the value so the value is not clamped to an older maximum.
            // With an old max of 10, setting 15 first would leave 10.
            slider.maxValue = maxValue;
            slider.value = value;
            amount.text = value.ToString("N0");
        }

        public void SetMaxUnits(int newVal) {
            slider.maxValue = newVal;
        }

        public void PlayActionEffect() {
            actionEffect.SetActive(true);
        }

        public void Select(bool doSelect) {
            iconImage.sprite = doSelect ? activeSprite : defaultSprite;
        }

        public void Enable(bool doEnable) {
            button.interactable = doEnable;
            // Disabled selectors are drawn at half opacity.
            iconImage.SetAlpha(doEnable ? 1 : 0.5f);
        }

        public void Reset() {
            Select(false);
            Enable(true);
        }
    }
}
