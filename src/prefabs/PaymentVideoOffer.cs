/*
 * Shows the current video offer's bonus percentage and a countdown to its end. Refresh builds the
 * bonus line once, including the ad-free wording, and an initial remaining time. A one-second
 * timer up to dtEnd then rewrites only the remaining-time line. Earlier timers are deregistered in
 * Refresh and on disable.
 */
using drataVio.core;
using drataVio.models;
using static drataVio.models.Constants;
using static drataVio.models.Payment;
using static drataVio.models.User;
using UnityEngine;
using UnityEngine.UI;

using TimerController = drataVio.core.TimerController;

namespace prefabs {
	using drataVio;
	using models;

	public class PaymentVideoOffer : MonoBehaviour {
        public Text percent;
        public Text text;

        TimerController.Timer _timer;

        private void OnDisable() {
            if (_timer != null) {
                TimerController.DeregisterTimer(_timer);
                _timer = null;
            }
        }

        public void Refresh() {
			// Callers must make sure advOffer is a VideoOffer, as PaymentOffers does.
			VideoOffer videoOffer = Models.payment.advOffer as VideoOffer;

            percent.text = videoOffer.maxBonus + "%";

            // Dropped before registering again, so repeated Refresh calls keep a single timer.
            if (_timer != null) {
                TimerController.DeregisterTimer(_timer);
                _timer = null;
            }

            string remainingText = Models.i18n.Get("payment.special.text.remaining",
                "remaining", Utilities.FormatTime(videoOffer.dtEnd.Subtract(App.ServerNow)).Color(BraretiaColor.BLUE));

            string bonusText = Models.i18n.Get("payment.video.text.bonus",
                "bonus", Models.i18n.Get("payment.special.bonus", "percent", videoOffer.maxBonus + "%").Color(BraretiaColor.BLUE),
                "adFree", Models.i18n.Get("adFree").Color(BraretiaColor.BLUE));

            text.text = remainingText + "\n" + bonusText;

            // Each tick formats the seconds passed in and reuses the cached bonusText.
            _timer = TimerController.RegisterTimer(videoOffer.dtEnd, (remainingSeconds) => {
                remainingText = Models.i18n.Get("payment.special.text.remaining",
                    "remaining", Utilities.FormatTime(remainingSeconds).Color(BraretiaColor.BLUE));

                text.text = remainingText + "\n" + bonusText;
            }, 1);
        }
    }
}
