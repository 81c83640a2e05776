/*
 * Popup for buying a chosen number of charges of one booster. SetData stores the owning
 * BoosterController and the booster, fills the description and icon, resets the slider to the
 * range 1 to 10 at 1, and refreshes the count label. Show and Hide toggle the popup and its close
 * pane together. The buy click hands the submit button, the booster and the slider count back to
 * the controller, which carries out the purchase.
 */
using UnityEngine.UI;
using UnityEngine;
using drataVio.models;
using drataVio.core;

namespace prefabs {
    public class BattleBoosterPopup : MonoBehaviour {
        private const int MIN_NUM = 1;
        private const int MAX_NUM = 10;

        public Text description;
        public Image boosterIcon;
        public Text num;
        public Slider slider;
        public Button btnSubmit;
        public Button closePopupPane;

        private BoosterController _controller;
        private Constants.BoosterItem _booster;

        public void SetData(BoosterController controller, Constants.BoosterItem booster) {
            _controller = controller;
            _booster = booster;

            description.text = _booster.description;
            boosterIcon.sprite = booster.icon;
            slider.minValue = MIN_NUM;
            slider.maxValue = MAX_NUM;
            slider.value = MIN_NUM;

            // Called directly so the label shows 1 even when the slider already sat at 1, because
            // setting the same value raises no change event.
            OnSliderChange();
        }

        public void Show() {
            closePopupPane.SetActive(true);
            this.SetActive(true);
        }

        public void Hide() {
            closePopupPane.SetActive(false);
            this.SetActive(false);
        }

        public void OnCloseClick() {
            scene.audio.Sound.BUTTON.Play();
            Hide();
        }

        public void OnSliderChange() {
            num.text = slider.value.ToString("N0");
            // The number aligns left above the midpoint and right otherwise; with max 10, a value
            // of 6 aligns left and 5 aligns right.
            num.alignment = slider.value > slider.maxValue / 2 ? TextAnchor.MiddleLeft : TextAnchor.MiddleRight;
        }

        public void OnBuyBoosterClick() {
            scene.audio.Sound.BUTTON.Play();
            _controller.OnBoosterPageSubmit(
                btnSubmit,
                _booster,
                (int) slider.value);
        }
    }
}
