/*
 * Shows hall-of-fame rankings, for players or groups, with a month selector. Show wires the
 * selector to Refresh, resets the dropdown to its first entry and loads index 0. Each Refresh
 * fetches a chunk through GetRankingHof. The result fills the preview, the details, the selector
 * options and the month index chosen by the server, then sets the countdown. When the ranking has
 * an end time, a timer updates the text and reloads the same month once that time passes.
 * Otherwise the selected month's name is shown.
 */
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.types;
using System;

namespace prefabs.rankings
{
    public sealed class HofPage : ARankingPage
    {
        private Ranking _ranking = Ranking.Hof;
        private TimerController.Timer _timer;
        /// <summary>
        /// Group and player rankings keep separate preview-or-details choices, so dismissing one
        /// preview leaves the other in place.
        /// </summary>
        private bool _showHofPreview = true;
        private bool _showGroupHofPreview = true;
        private int _yearMonthIndex;

        private void OnDisable()
        {
            ResetPage();
        }

        public override void Show()
        {
            Show(_ranking);
        }

        public override void Show(Ranking ranking)
        {
            _ranking = ranking;
            parent.SetTitle(Models.i18n.Get("ranking." + _ranking.typeString));
            parent.SetActiveComponents(RankingComponent.Navigation | RankingComponent.Details | RankingComponent.Preview | RankingComponent.YearMonthSelector);
            parent.preview.SetButtonCallback(OnShowDetailsClick);
            // The selector calls Refresh with the newly picked index.
            parent.details.yearMonthSelector.SetCallback(Refresh);
            parent.details.yearMonthSelector.dropdown.value = 0;
            parent.nav.SetActiveNavItem(_ranking);
            Refresh(0);
        }

        public override void ResetPage()
        {
            ClearTimer();
        }

        private void ClearTimer()
        {
            if (_timer != null)
            {
                TimerController.DeregisterTimer(_timer);
                _timer = null;
            }
        }

        private void Refresh(int yearMonthIndex)
        {
            _yearMonthIndex = yearMonthIndex;
            // Fixed when the request starts. A details click during loading does not change what
            // this response shows.
            var showPreview = (_ranking.isGroup && _showGroupHofPreview) || (!_ranking.isGroup && _showHofPreview);

            parent.loadingHint.SetActive(true);
            parent.preview.SetActive(false);
            parent.details.SetActive(false);

            new GetRankingHof(_ranking, 0, _yearMonthIndex).Run(delegate (GetRankingHof.Result result)
            {
                parent.loadingHint.SetActive(false);
                if (showPreview)
                {
                    parent.preview.SetActive(true);
                    parent.preview.SetData(result.leaders, _ranking);
                }

                parent.details.SetActive(!showPreview);
                parent.details.SetData(_ranking, _yearMonthIndex, result.ranking, result.chunkSize, result.range);
                parent.details.yearMonthSelector.SetData(result.yearMonth);

                // The server's index replaces the requested one. The countdown fallback and the
                // timer's reload use it.
                _yearMonthIndex = result.yearMonthIndex;

                SetCountdown(result.dtHofEnd);
            });
        }

        private void SetCountdown(DateTime? dtHofEnd)
        {
            // Drops the previous timer so that only one countdown runs at a time.
            ClearTimer();

            // No end time is treated as a closed month, and the label is read from the dropdown
            // option at the current index.
            if (dtHofEnd.HasValue)
            {
                var serverNow = App.ServerNow;
                // The month name is taken once here, so the text keeps this month until the next
                // reload.
                var serverMonthFormatted = serverNow.ToString("MMMM").ToUpper().Color(models.BraretiaColor.GREEN);
                SetCountdown((dtHofEnd.Value - serverNow).TotalSeconds, serverMonthFormatted);
                _timer = TimerController.RegisterTimer(dtHofEnd.Value, delegate (double remainingSeconds)
                {
                    SetCountdown(remainingSeconds, serverMonthFormatted);
                },
                TimerController.Timer.CountType.Passed,
                delegate
                {
                    // The completion callback reloads the current month index, which fetches fresh
                    // data and a new end time.
                    Refresh(_yearMonthIndex);
                });
            }
            else
            {
                parent.SetCountdownText(parent.details.yearMonthSelector.dropdown.options[_yearMonthIndex].text.ToUpper().Color(models.BraretiaColor.GREEN));
            }
        }

        private void SetCountdown(double remaining, string serverMonthFormatted)
        {
            string sRemainingTime = Utilities.FormatTime(remaining).Color(models.BraretiaColor.GREEN);
            parent.SetCountdownText(serverMonthFormatted + " " + Models.i18n.Get("rankings.remainingTime", "time", sRemainingTime));
        }

        public void OnShowDetailsClick()
        {
            scene.audio.Sound.BUTTON.Play();
            parent.preview.SetActive(false);
            parent.details.SetActive(true);

            if (_ranking.isGroup)
            {
                _showGroupHofPreview = false;
            }
            else
            {
                _showHofPreview = false;
            }
        }
    }
}
