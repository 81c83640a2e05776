/*
 * Shows a hint panel for the outpost tied to the section's type. It lights revenue, risk and speed
 * bars from the constants, sets the outpost image, and picks the "start" or "required" hint text
 * with the outpost name filled in.
 */
using drataVio.models;
using models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class OutpostSectionHint : AOutpostSection {
        public Image outpostImage;
        public Text hintText;
        public CanvasGroup[] revenueStats;
        public CanvasGroup[] riskStats;
        public CanvasGroup[] transportStats;
        private int _outpostId;

        public override void Refresh() {
            _outpostId = Constants.Outpost.WARETYPE_TO_OUTPOST_ID[_type];
            Constants.TradeWare tradeware = Models.con.tradeWares[_type];
            SetStat(revenueStats, tradeware.revenue);
            SetStat(riskStats, tradeware.risk);
            Constants.Outpost outpostCon = Models.con.outposts[_outpostId];
            SetStat(transportStats, outpostCon.speed);
            outpostImage.sprite = scene.ResourceHolder.mapImagesNamed[_outpostId];
            // The outpost counts as started when its id is positive and the user's iteration is
            // above it. For example, id 2 with iteration 3 selects "outpost.hint.start".
            bool is_started = _outpostId > 0 && Models.user.iteration > _outpostId;
            hintText.text = Models.i18n.Get("outpost.hint." + (is_started ? "start" : "required"), new object[]{
                          "state",
                          outpostCon.name.Color( BraretiaColor.BLUE )
          });
        }

        private static void SetStat(CanvasGroup[] stats, int value) {
            for (int i = 0, j = stats.Length; i < j; i++) {
                // The first value entries are fully opaque and the rest are dimmed to 0.2. For
                // example, value 2 with five entries lights two, and any value at or above the
                // length lights all.
                stats[i].alpha = i < value ? 1 : 0.2f;
            }
        }
    }
}
