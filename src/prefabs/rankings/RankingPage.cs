/*
 * Shows the plain rankings, which have no preview, timer or month selector. Show clears the
 * countdown text, shows navigation and details, then loads the first chunk directly into the
 * details list.
 */
using System;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.types;

namespace prefabs.rankings
{
    public sealed class RankingPage : ARankingPage
    {
        private Ranking _ranking = Ranking.Battle;

        public override void Show()
        {
            Show(_ranking);
        }

        public override void Show(Ranking ranking)
        {
            _ranking = ranking;
            parent.SetTitle(Models.i18n.Get("ranking." + _ranking.typeString));
            parent.SetCountdownText(String.Empty);
            parent.SetActiveComponents(RankingComponent.Navigation | RankingComponent.Details);
            parent.nav.SetActiveNavItem(_ranking);
            Refresh();
        }

        /// <summary>
        /// Empty because this page registers no timer or event handler.
        /// </summary>
        public override void ResetPage()
        {}

        private void Refresh()
        {
            parent.loadingHint.SetActive(true);
            parent.details.SetActive(false);

            // The loading hint stays up until the response arrives. The details list is then shown
            // with offset 0 and no month index.
            new GetRanking(_ranking, 0).Run(delegate (GetRanking.Result result)
            {
                parent.loadingHint.SetActive(false);
                parent.details.SetActive(true);
                parent.details.SetData(_ranking, 0, result.ranking, result.chunkSize, result.range);
            });
        }
    }
}
