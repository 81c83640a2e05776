/*
 * Summarizes one group war between the user's group and an opponent: times and running duration,
 * scores, hall-of-fame points, victory or defeat images and three standout players. Init fills
 * everything from a GetGroupWarInfo result. For an active war it subscribes to Group.Changed so
 * Refresh can refetch and call Init again. A running war also keeps an up-timer updating the
 * duration, and OnDisable releases both the timer and the subscription. The details button opens
 * GroupWarDetailsPageController with the same data and feedback flag.
 */
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using models;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.group {
    public class GroupWarOverviewPageController : FullscreenWindow {
        public Sprite victoryImage;
        public Sprite defeatImage;
        public Text time;
        public Text duration;
        public Logo myLogo;
        public Text myName;
        public Text myScore;
        public Text myHof;
        public Image myResult;
        public Logo opponentLogo;
        public Text opponentName;
        public Text opponentScore;
        public Text opponentHof;
        public Image opponentResult;
        public GroupWarSpecialPlayer mostPoints;
        public GroupWarSpecialPlayer mostKilled;
        public GroupWarSpecialPlayer mostOps;

        private GetGroupWarInfo.GroupWarInfo _groupWar;
        private bool _useFeedbackController;
        /// <summary>
        /// Keeps Refresh from being added twice when Init runs again for an active war.
        /// </summary>
        private bool _isRegisteredForRefresh;
        /// <summary>
        /// Non-null only while a running war's duration timer is registered.
        /// </summary>
        private TimerController.UpTimer _timer;

        private void Start() {
            // Name colors are set once at start: blue for the user's group, red for the opponent.
            myName.color = BraretiaColor.BLUE;
            opponentName.color = BraretiaColor.RED;
        }

        private void RegisterForRefresh() {
            _isRegisteredForRefresh = true;
            Group.Changed += Refresh;
        }

        private void UnregisterForRefresh() {
            Group.Changed -= Refresh;
            _isRegisteredForRefresh = false;
        }

        private void OnDisable() {
            ClearTimer();

            if(_isRegisteredForRefresh) {
                UnregisterForRefresh();
            }
        }

        private void ClearTimer() {
            // Repeated calls do nothing once the field is null.
            if(_timer == null) {
                return;
            }

            TimerController.DeregisterTimer(_timer);
            _timer = null;
        }

        public void Init(GetGroupWarInfo.GroupWarInfo groupWar, bool useFeedbackController = false) {
            _groupWar = groupWar;
            _useFeedbackController = useFeedbackController;
            SetTimes();
            SetGroupInfos();
            SetScores();

            // Win and loss images show only for a finished war that has points. IsPointless also
            // hides the three standout players below.
            if(_groupWar.IsActive() || _groupWar.IsPointless()) {
                myResult.SetActive(false);
                opponentResult.SetActive(false);
            } else {
                SetResults();
            }

            if(_groupWar.IsPointless()) {
                mostPoints.SetActive(false);
                mostKilled.SetActive(false);
                mostOps.SetActive(false);
            } else {
                SetMVP();
                SetMostDangerous();
                SetMostActive();
            }

            if(groupWar.IsActive() && !_isRegisteredForRefresh) {
                RegisterForRefresh();
            }
        }

        public override void OnClose() {
            if(_useFeedbackController) {
                Feedback.Next();
            }
        }

        public void OnShowDetailsClick() {
            Sound.BUTTON.Play();

            Fullscreen.Show<GroupWarDetailsPageController>(p => p.Init(_groupWar, _useFeedbackController));
        }

        public void OnShowOwnProfileClick() {
            Sound.BUTTON.Play();
            GroupHelpers.DisplayProfile(Models.group);
        }

        public void OnShowOpponentProfileClick() {
            Sound.BUTTON.Play();
            GroupHelpers.DisplayProfile(_groupWar.opponent);
        }

        private void Refresh() {
            // Leaving the group closes the window outright.
            if(!Models.user.hasGroup) {
                Hide();
                return;
            }

            var myWar = Models.group.groupWar;

            // The group is no longer in this war: unsubscribe and refetch once. Init subscribes
            // again only if the data is still active.
            if(myWar == null || myWar.warID != _groupWar.warID) {
                UnregisterForRefresh();
                new GetGroupWarInfo(_groupWar.warID).Run(result => Init(result.warInfo));
            } else if(myWar.points != _groupWar.points || myWar.opponentPoints != _groupWar.opponentPoints) {
                new GetGroupWarInfo(_groupWar.warID).Run(result => Init(result.warInfo));
            }
        }

        private void SetTimes() {
            var start = _groupWar.dtStart.ToLocalTime();

            if(!_groupWar.dtEnd.HasValue) {
                time.text = Models.i18n.Get("groupWar.since", "since", start.GetNaturalTime(false));
                // The earlier timer is dropped first so that running Init again does not leave two
                // timers updating the text.
                ClearTimer();
                _timer = TimerController.RegisterUpTimer(_groupWar.dtStart, SetDuration);
                // Filled immediately from server time rather than waiting for the timer's
                // callback.
                duration.text = "(" + Utilities.FormatTime(App.ServerNow - _groupWar.dtStart) + ")";
            } else {
                var end = _groupWar.dtEnd.Value.ToLocalTime();

                // On the same local day, the end is shown only in short-time format ("t").
                if(start.Date == end.Date) {
                    time.text = start.GetNaturalTime(false) + " - " + end.ToString("t");
                } else {
                    time.text = start.GetNaturalTime(false) + " - " + end.GetNaturalTime(false);
                }

                // For a finished war the span is fixed, e.g. 14:00 to 16:30 gives 2.5 hours passed
                // to FormatTime.
                duration.text = "(" + Utilities.FormatTime(end - start) + ")";
            }
        }

        /// <summary>
        /// Callback of the up-timer registered in SetTimes.
        /// </summary>
        private void SetDuration(double elapsedSeconds) {
            duration.text = "(" + Utilities.FormatTime(elapsedSeconds) + ")";
        }

        private void SetScores() {
            myScore.text = _groupWar.points.ToString("N0");
            opponentScore.text = _groupWar.opponentPoints.ToString("N0");
            myHof.text = Models.i18n.Get("groupWarHofPoints", "points", _groupWar.hofPoints.ToString("N0"));
            opponentHof.text = Models.i18n.Get("groupWarHofPoints", "points", _groupWar.opponentHofPoints.ToString("N0"));
        }

        private void SetResults() {
            myResult.SetActive();
            opponentResult.SetActive();

            // Any non-victory of a finished war shows as a defeat for the user's group and a
            // victory for the opponent.
            if(_groupWar.IsVictory()) {
                myResult.sprite = victoryImage;
                opponentResult.sprite = defeatImage;
            } else {
                myResult.sprite = defeatImage;
                opponentResult.sprite = victoryImage;
            }
        }

        private void SetGroupInfos() {
            myName.text = Models.group.name;
            myLogo.SetData(Models.group);
            opponentName.text = _groupWar.opponent.name;
            opponentLogo.SetData(_groupWar.opponent, true);
        }

        /// <summary>
        /// Each standout widget is shown again here because Init hides it for pointless wars. It
        /// then receives the player's profile and the matching value.
        /// </summary>
        private void SetMVP() {
            var mvp = _groupWar.GetMVP();
            mostPoints.SetActive();
            mostPoints.SetData(mvp.profile, mvp.points);
        }

        private void SetMostDangerous() {
            var mostDangerous = _groupWar.GetMostDangerous();
            mostKilled.SetActive();
            mostKilled.SetData(mostDangerous.profile, mostDangerous.killed);
        }

        private void SetMostActive() {
            var mostActive = _groupWar.GetMostActive();
            mostOps.SetActive();
            mostOps.SetData(mostActive.profile, mostActive.ops);
        }
    }
}
