/*
 * A page shown before a happening starts. On enable it takes the current happening once and writes
 * its description with the time left until dtEnd. It then registers a timer toward dtEnd that is
 * given SetDescription as its update callback and Close as its end callback. OnDisable deregisters
 * the timer. The three reward amounts come from the game config.
 */
using UnityEngine.UI;
using drataVio;
using drataVio.core;
using drataVio.models;
using static drataVio.models.All;

namespace prefabs {
    public class HappeningWarmupPage : Page {
        public Text description;

        public Text firstAmount;
        public Text secondAmount;
        public Text thirdAmount;

        private TimerController.Timer _timer;
        private Happening _happening;

        public override string GetTitle() {
            // The title reads the live happening type rather than the cached _happening.
            return Models.i18n.Get("happening.titlePrefix") + Models.i18n.Get("happening." + Models.all.happening.type + ".title") + Models.i18n.Get("happening.titleSuffix");
        }

        void OnEnable() {
            // The happening is cached on first enable and kept across later enables.
            if(_happening == null) _happening = Models.all.happening;

            // Writes the text immediately instead of waiting for the timer's first call.
            SetDescription((_happening.dtEnd - App.ServerNow).TotalSeconds);
            _timer = TimerController.RegisterTimer(_happening.dtEnd, SetDescription, 1, Close);

            SetRewards();
        }

        void OnDisable() {
            // The null check keeps a second disable from deregistering twice.
            if(_timer != null) {
                TimerController.DeregisterTimer(_timer);
                _timer = null;
            }
        }

        private void SetDescription(double remaining) {
            var desc = Models.i18n.Get("happening." + _happening.type + ".description") + "\n";
            // The remaining seconds are formatted, coloured blue and placed into the start
            // placeholder.
            var time = Utilities.FormatTime(remaining).Color(models.BraretiaColor.BLUE);
            var timeStr = Models.i18n.Get("happening.start", "start", time);

            description.text = desc + timeStr;
        }

        private void SetRewards() {
            firstAmount.text = Models.con.game.happeningCoinsFirst.ToString("N0");
            secondAmount.text = Models.con.game.happeningCoinsSecond.ToString("N0");
            thirdAmount.text = Models.con.game.happeningCoinsThird.ToString("N0");
        }
    }
}
