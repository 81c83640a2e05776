/*
 * Displays the happening ranking. Show sets the parent's visible components, routes the preview
 * button to the details view, loads data and subscribes to model changes. Refresh sets the title
 * and description, starts the countdown and fetches the first ranking chunk. The countdown timer
 * is held in a TimerController registration, and the change subscription is removed again by
 * ResetPage, which also runs on disable. A change to the happening status triggers a reload, and
 * the page hides itself when the happening disappears.
 */
using System;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.types;
using Happening = drataVio.models.types.Happening;

namespace prefabs.rankings
{
    public sealed class HappeningPage : ARankingPage
    {
        private TimerController.Timer _timer;
        /// <summary>
        /// Once the player opens details, this stays false for the component's lifetime, so later
        /// refreshes open straight into the details list.
        /// </summary>
        private bool _showPreview = true;
        /// <summary>
        /// Status seen at the last Refresh. OnModelsAllChanged compares against it so that model
        /// changes not affecting the status do not reload the page.
        /// </summary>
        private Happening.Status _prevStatus;

        private void OnDisable()
        {
            ResetPage();
        }

        public override void Show()
        {
            parent.SetActiveComponents(RankingComponent.Details | RankingComponent.Preview | RankingComponent.Description);
            parent.preview.SetButtonCallback(OnShowDetailsClick);
            Refresh();
            // Subscribed after the first Refresh. ResetPage removes this handler, and OnDisable
            // calls ResetPage.
            ChangeEventSource<All>.Changed += OnModelsAllChanged;
        }

        public override void Show(Ranking ranking)
        {
            Show();
        }

        public override void ResetPage()
        {
            ClearTimer();
            ChangeEventSource<All>.Changed -= OnModelsAllChanged;
        }

        private void ClearTimer()
        {
            if (_timer != null)
            {
                TimerController.DeregisterTimer(_timer);
                _timer = null;
            }
        }

        private void SetTimer()
        {
            // Only one timer registration is kept, so any earlier one is dropped before a new one
            // is made.
            ClearTimer();
            // Writes the text at once so it shows before the first timer tick.
            SetCountdown((Models.all.happening.dtEnd - App.ServerNow).TotalSeconds);

            // In cooldown the text is the fixed "has ended" message, so no ticking timer is
            // registered.
            if (Models.all.happening.status == Happening.Status.cooldown)
                return;

            _timer = TimerController.RegisterTimer(Models.all.happening.dtEnd, SetCountdown);
        }

        private void SetCountdown(double remaining)
        {
            // Statuses other than active and cooldown leave the countdown text unchanged.
            switch (Models.all.happening.status)
            {
                case Happening.Status.active:
                    var sRemainingTime = Utilities.FormatTime(remaining).Color(models.BraretiaColor.BLUE);
                    parent.SetCountdownText(Models.i18n.Get("rankings.remainingTime", "time", sRemainingTime));
                    break;

                case Happening.Status.cooldown:
                    parent.SetCountdownText(Models.i18n.Get("happening.hasEnded").ToUpper());
                    break;
            }
        }

        private void Refresh()
        {
            _prevStatus = Models.all.happening.status;
            SetTitleAndDescription();
            SetTimer();

            parent.loadingHint.SetActive(true);
            parent.preview.SetActive(false);
            parent.details.SetActive(false);

            // Offset 0 asks for the first chunk. RankingScroller requests later chunks from the
            // current data length.
            new GetRankingHappening(0).Run(delegate (GetRankingHappening.Result result)
            {
                parent.loadingHint.SetActive(false);
                if (_showPreview)
                {
                    parent.preview.SetActive(true);
                    parent.preview.SetData(result.leaders, Ranking.Happening);
                }

                // Details are filled even while hidden, so switching from the preview needs no
                // second request.
                parent.details.SetActive(!_showPreview);
                parent.details.SetData(Ranking.Happening, 0, result.ranking, result.chunkSize, result.range);
            });
        }

        private void SetTitleAndDescription()
        {
            parent.SetTitle(Models.i18n.Get("happening.titlePrefix") + Models.i18n.Get("happening." + Models.all.happening.type + ".title") + Models.i18n.Get("happening.titleSuffix"));
            parent.details.description.SetText(Models.i18n.Get("happening." + Models.all.happening.type + ".description"));
        }

        private void OnModelsAllChanged()
        {
            // Nothing to do while the happening exists and its status is unchanged.
            if (Models.all.happening != null && Models.all.happening.status == _prevStatus)
                return;

            if (Models.all.happening == null)
            {
                parent.Hide();
            }
            else
            {
                Refresh();
            }
        }

        public void OnShowDetailsClick()
        {
            scene.audio.Sound.BUTTON.Play();
            parent.preview.SetActive(false);
            parent.details.SetActive(true);
            _showPreview = false;
        }
    }
}
