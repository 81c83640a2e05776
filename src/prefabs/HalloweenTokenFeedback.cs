/*
 * Shows the three Halloween token counts from the event in green, formatted with N0, so 1500
 * becomes 1,500 in an English culture. OnEnable plays the feedback sound, and unlike the reward
 * popup, Init does not activate the object.
 */
using drataVio.core.serverEvent;
using drataVio.models;
using models;
using scene.audio;
using UnityEngine.UI;
using UnityEngine;

namespace prefabs {
    public sealed class HalloweenTokenFeedback : AbstractFeedback<HalloweenTokenEvent> {
        public Text spiders;
        public Text bats;
        public Text pumpkins;

        public override AbstractFeedback InitFromEvent(HalloweenTokenEvent e) {
            Init(e);

            return this;
        }

        private void OnEnable() {
            Sound.FEEDBACK.Play();
        }

        private void Init(HalloweenTokenEvent e) {
            spiders.text = e.halloweenSpider.ToString("N0").Color(BraretiaColor.GREEN);
            bats.text = e.halloweenBat.ToString("N0").Color(BraretiaColor.GREEN);
            pumpkins.text = e.halloweenPumpkin.ToString("N0").Color(BraretiaColor.GREEN);
        }
    }
}
