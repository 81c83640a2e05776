/*
 * Shows the current holiday offer's bonus percentage and a live countdown to its end. Refresh
 * writes the bonus and an initial remaining time. It then registers a one-second timer up to dtEnd
 * that rebuilds only the remaining-time line, joined to the bonus line cached on the first pass.
 * Any earlier timer is deregistered both in Refresh and on disable.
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

	public class PaymentHolidayOffer : MonoBehaviour {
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
			// Callers must make sure advOffer is a HolidayOffer, as PaymentOffers does before
			// calling Refresh.
			HolidayOffer holidayOffer = Models.payment.advOffer as HolidayOffer;

            percent.text = holidayOffer.maxBonus + "%";

            // Dropped before registering again, so repeated Refresh calls do not stack timers.
            if (_timer != null) {
                TimerController.DeregisterTimer(_timer);
                _timer = null;
            }

            string remainingText = Models.i18n.Get("payment.special.text.remaining",
                "remaining", Utilities.FormatTime(holidayOffer.dtEnd.Subtract(App.ServerNow)).Color(BraretiaColor.BLUE));

            string bonusText = Models.i18n.Get("payment.special.text.bonus",
                "bonus", Models.i18n.Get("payment.special.bonus", "percent", holidayOffer.maxBonus + "%").Color(BraretiaColor.BLUE));

            text.text = remainingText + "\n" + bonusText;

            // bonusText is captured once; each tick formats only the seconds the timer passes in.
            _timer = TimerController.RegisterTimer(holidayOffer.dtEnd, (remainingSeconds) => {
                remainingText = Models.i18n.Get("payment.special.text.remaining", 
                    "remaining", Utilities.FormatTime(remainingSeconds).Color(BraretiaColor.BLUE));

                text.text = remainingText + "\n" + bonusText;
            }, 1);
        }
    }
}
