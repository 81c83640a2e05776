/*
 * Lists battles that can be answered with revenge: enabling shows a loading hint and fetches them,
 * then the hint is replaced by the no-data hint or by the scroller. Nothing is marked read here.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine;

namespace prefabs.battleReports
{
    public class RevengePage : AFullscreenSubpage
    {
        #region public fields

        public RevengeScroller scroller;
        public GameObject loadingHint;
        public GameObject noDataHint;

        #endregion

        #region callbacks

        void OnEnable()
        {
            // setup
            loadingHint.SetActive(true);
            noDataHint.SetActive(false);
            scroller.gameObject.SetActive(false);

            // refresh data
            new GetPossibleRevenges().Run(result =>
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
        }

        public override string GetTitle()
        {
            return Models.i18n.Get("battleReports.revenge");
        }

        #endregion
    }
}
