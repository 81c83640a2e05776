/*
 * Lists the player's battle reports. Enabling shows a loading hint, fetches the battles, then
 * reveals either the no-data hint or the filled scroller, and marks battles read when the unread
 * count is above zero.
 */
using models;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine;

namespace prefabs.battleReports
{
    public class ReportsPage : AFullscreenSubpage
    {
        #region public fields

        public ReportsScroller scroller;
        public GameObject loadingHint;
        public GameObject noDataHint;

        #endregion

        #region callbacks

        void OnEnable()
        {
            // setup
            loadingHint.SetActive(true);
            scroller.gameObject.SetActive(false);
            noDataHint.SetActive(false);

            // refresh data
            new GetBattles().Run(result =>
            {
                loadingHint.SetActive(false);
                if (result.battles.Length == 0)
                {
                    noDataHint.SetActive(true);
                }
                else
                {
                    scroller.SetData(result.battles);
                    scroller.gameObject.SetActive(true);
                }
            });

            // mark unread battles
            if (Models.user.numUnreadBattles > 0)
            {
                // Fire-and-forget; it runs alongside the list request started above.
                new MarkBattlesRead().Run();
            }
        }

        public override string GetTitle()
        {
            return Models.i18n.Get("battleReports");
        }

        public void OnBattleClicked(ReportsEntry entry)
        {
            // Opens the replay of the battle behind the clicked row.
            scene.Controllers.battle.ShowBattlePlay(entry.battleID);
        }

        #endregion
    }
}
