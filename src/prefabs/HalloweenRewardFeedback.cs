/*
 * Shows a Halloween reward popup. Init takes the sprite and localized text from
 * RewardFeedbackHelper using the reward's clazz, type and num under the halloweenEvent key, then
 * activates the object. OnEnable plays the feedback sound.
 */
using drataVio.core.serverEvent;
using scene.audio;
using UnityEngine.UI;
using UnityEngine;

namespace prefabs {
    public sealed class HalloweenRewardFeedback : AbstractFeedback<HalloweenRewardEvent> {
        public Text text;
        public Image image;
        
        private void OnEnable() {
            Sound.FEEDBACK.Play();
        }

        public override AbstractFeedback InitFromEvent(HalloweenRewardEvent e) {
            Init(e);

            return this;
        }

        private void Init(HalloweenRewardEvent e) {
            image.sprite = RewardFeedbackHelper.GetSprite(e.clazz, e.type);
            text.text = RewardFeedbackHelper.GetText("halloweenEvent", e.clazz, e.type, e.num);
            gameObject.SetActive(true);
        }
        
    }
}
