/*
 * Shows per-member statistics of one group war, the user's group against its opponent, from a
 * GetGroupWarInfo result. Init fills the time, both groups' headers and the two member lists, and
 * subscribes to Group.Changed while the war is active. Refresh then refetches the war info and
 * calls Init again. OnDisable drops the subscription, and OnClose advances the Feedback flow when
 * the page was opened with that flag.
 */
using System.Linq;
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
    public class GroupWarDetailsPageController : FullscreenWindow {
        public GroupWarInfoMemberStatsEntry memberStatsPrefab;
        public GameObject myMemberStatsContainer;
        public GameObject opponentMemberStatsContainer;
        public Text time;
        public Text myName;
        public Logo myLogo;
        public Text myPoints;
        public Text myHofPoints;
        public Text opponentName;
        public Logo opponentLogo;
        public Text opponentPoints;
        public Text opponentHofPoints;

        /// <summary>
        /// Created on the first Init and reused afterwards for both member lists.
        /// </summary>
        private GOPool<GroupWarInfoMemberStatsEntry> _memberStats;
        private GetGroupWarInfo.GroupWarInfo _groupWar;
        /// <summary>
        /// Keeps the Refresh handler from being added twice when Init runs again for a war that is
        /// still active.
        /// </summary>
        private bool _isRegisteredForRefresh;
        private bool _useFeedbackController;

        public void Init(GetGroupWarInfo.GroupWarInfo groupWar, bool useFeedbackController = false) {
            if(_memberStats == null) {
                _memberStats = GOPool.Create<GroupWarInfoMemberStatsEntry>(memberStatsPrefab);
            }

            _groupWar = groupWar;
            _useFeedbackController = useFeedbackController;
            SetTime();
            SetGroupInfos();
            SetMembers();

            // Finished wars need no live updates, so only active ones subscribe.
            if(groupWar.IsActive() && !_isRegisteredForRefresh) {
                RegisterForRefresh();
            }
        }

        public override void OnClose() {
            if(_useFeedbackController) {
                Feedback.Next();
            }
        }

        private void OnDisable() {
            if(_isRegisteredForRefresh) {
                UnregisterForRefresh();
            }
        }

        private void RegisterForRefresh() {
            _isRegisteredForRefresh = true;
            Group.Changed += Refresh;
        }

        private void UnregisterForRefresh() {
            Group.Changed -= Refresh;
            _isRegisteredForRefresh = false;
        }

        private void Refresh() {
            var myWar = Models.group.groupWar;

            // The group has left this war or moved to another: unsubscribe, then refetch this war
            // once. Init subscribes again only if the new data is still active.
            if(myWar == null || myWar.warID != _groupWar.warID) {
                UnregisterForRefresh();
                new GetGroupWarInfo(_groupWar.warID).Run(result => Init(result.warInfo, _useFeedbackController));
            } else if(myWar.points != _groupWar.points || myWar.opponentPoints != _groupWar.opponentPoints) {
                new GetGroupWarInfo(_groupWar.warID).Run(result => Init(result.warInfo, _useFeedbackController));
            }
        }

        private void SetTime() {
            var start = _groupWar.dtStart.ToLocalTime();

            if(!_groupWar.dtEnd.HasValue) {
                time.text = Models.i18n.Get("groupWar.since", "since", start.GetNaturalTime(false));
            } else {
                var end = _groupWar.dtEnd.Value.ToLocalTime();

                // On the same local day, the end is shown only in short-time format ("t").
                if(start.Date == end.Date) {
                    time.text = start.GetNaturalTime(false) + " - " + end.ToString("t");
                } else {
                    time.text = start.GetNaturalTime(false) + " - " + end.GetNaturalTime(false);
                }
            }
        }

        private void SetGroupInfos() {
            myName.text = Models.group.name;
            myLogo.SetData(Models.group);
            // Points at or above groupWarMaxPoints are bold white. The text reads points | max,
            // e.g. "1,250 | 1,000" with N0 grouping in an English culture.
            var pointsValue = _groupWar.points >= Models.con.game.groupWarMaxPoints ? _groupWar.points.ToString("N0").Bold().Color(BraretiaColor.WHITE) : _groupWar.points.ToString("N0");
            myPoints.text = pointsValue + " | " + Models.con.game.groupWarMaxPoints.ToString("N0");
            myHofPoints.text = Models.i18n.Get("groupWarHofPoints", "points", _groupWar.hofPoints.ToString("N0"));

            opponentName.text = _groupWar.opponent.name;
            opponentLogo.SetData(_groupWar.opponent, true);
            pointsValue = _groupWar.opponentPoints >= Models.con.game.groupWarMaxPoints ? _groupWar.opponentPoints.ToString("N0").Bold().Color(BraretiaColor.WHITE) : _groupWar.opponentPoints.ToString("N0");
            opponentPoints.text = pointsValue + " | " + Models.con.game.groupWarMaxPoints.ToString("N0");
            opponentHofPoints.text = Models.i18n.Get("groupWarHofPoints", "points", _groupWar.opponentHofPoints.ToString("N0"));
        }

        private void SetMembers() {
            // Both lists draw from one pool, with the adds placed between Mark and Trim. Each side
            // is ordered by points, highest first.
            _memberStats.Mark();

            foreach(var member in _groupWar.members.OrderByDescending(x => x.points)) {
                _memberStats.AddTo(myMemberStatsContainer).SetData(member);
            }

            foreach(var member in _groupWar.opponentMembers.OrderByDescending(x => x.points)) {
                _memberStats.AddTo(opponentMemberStatsContainer).SetData(member);
            }

            _memberStats.Trim();
        }
    }
}
