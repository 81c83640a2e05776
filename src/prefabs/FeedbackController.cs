/*
 * Turns server events into queued, deferred show actions and plays them one at a time. Handlers
 * hooked up by RegisterEvents wrap each event in a TaggedAction on one of two first-in, first-out
 * queues, and nothing is instantiated until MaybeShow dequeues and runs it. Fullscreen pages go
 * first whenever the fullscreen history is empty. Otherwise the next popup replaces whatever is
 * under showContainer and this object is activated. Show starts playback only when something
 * waits, nothing is showing and no pause condition holds. Next advances it, and once nothing can
 * be shown the object hides itself.
 */
using System;
using System.Collections.Generic;
using drataVio.core.serverEvent;
using drataVio.models;
using models;
using prefabs.ui.overlay.animated;
using prefabs.group;
using scene.audio;
using static scene.Controllers;
using drataVio.core;
using drataVio;
using drataVio.tutorial;
using UnityEngine;

namespace prefabs
{
    public class FeedbackController : MonoBehaviour
    {
        /// <summary>
        /// Prefab references, one per feedback kind. A handler captures one in its queued action,
        /// and AddOrReplace instantiates it only when that action runs.
        /// </summary>
        public UnderAttackFeedback underAttackFeedbackPrefab;
        public MessageFeedback messageFeedbackPrefab;
        public QuestFeedback questFeedbackPrefab;
        public QuestDailyFeedback questDailyFeedbackPrefab;
        public AchievementFeedback achievementFeedbackPrefab;
        public RankUpFeedback rankUpFeedbackPrefab;
        public TutorialFeedback tutorialFeedbackPrefab;
        public PatrolFeedback patrolFeedbackPrefab;
        public RazziaFeedback razziaFeedbackPrefab;
        public UnlockUnitFeedback unlockUnitFeedbackPrefab;
        public EasterTokenFeedback easterTokenFeedbackPrefab;
        public EasterRewardFeedback easterRewardFeedbackPrefab;
        public XmasTokenFeedback xmasTokenFeedbackPrefab;
        public XmasRewardFeedback xmasRewardFeedbackPrefab;
        public UserHofFeedback userHofFeedbackPrefab;
        public GroupHofFeedback groupHofFeedbackPrefab;
        public HappeningStartFeedback happeningStartFeedbackPrefab;
        public HappeningEndFeedback happeningEndFeedbackPrefab;
        public HappeningWinFeedback happeningWinFeedbackPrefab;
        public DurationItemExpiredFeedback durationItemExpiredFeedbackPrefab;
        public ChallengeRankUpFeedback challengeRankUpFeedbackPrefab;
        public UnlockChallengeFeedback unlockChallengeFeedbackPrefab;
        public drataVio.tutorial.OutpostAssignedFeedback outpostAssignedFeedbackPrefab;
        public OutpostRobberyFeedback outpostRobberyFeedbackPrefab;
        public OutpostRobbedFeedback outpostRobbedFeedbackPrefab;
        public TransportBlockFeedback transportBlockedFeedbackPrefab;
        public HalloweenTokenFeedback halloweenTokenFeedbackPrefab;
        public HalloweenRewardFeedback halloweenRewardFeedbackPrefab;
        public NewFacebookFriendFeedback newFacebookFriendFeedbackPrefab;
        public BattleReportFeedback battleReportFeedbackPrefab;

        /// <summary>
        /// Parent of the single feedback instance on screen; AddOrReplace clears its children
        /// before adding a new one.
        /// </summary>
        public GameObject showContainer;

        /// <summary>
        /// Queue entry pairing a deferred show action with a label for _showing and an integer tag.
        /// The short constructor sets the tag to 0, and OnBattleReportEvent passes the battle ID
        /// instead so DiscardBattleReport can find the entry.
        /// </summary>
        private sealed class TaggedAction {
            public readonly string name;
            public readonly int tag;
            public readonly Action action;

            public TaggedAction(string name, Action action) : this(name, 0, action) {
            }

            public TaggedAction(string name, int tag, Action action) {
                this.name = name;
                this.tag = tag;
                this.action = action;
            }
        }

        /// <summary>
        /// Both queues take new entries with AddFirst and release them from Last, so each is
        /// first-in, first-out: events queued A then B show A first.
        /// </summary>
        private readonly LinkedList<TaggedAction> _feedbackQueue = new LinkedList<TaggedAction>();
        /// <summary>
        /// Fullscreen pages, which MaybeShow prefers over popups but only while
        /// Fullscreen.IsHistoryEmpty() holds.
        /// </summary>
        private readonly LinkedList<TaggedAction> _fullscreenQueue = new LinkedList<TaggedAction>();
        /// <summary>
        /// Set after an item is started and cleared only when MaybeShow finds nothing to show; Show
        /// refuses to start while it is set.
        /// </summary>
        private bool _isShowing;
        /// <summary>
        /// Label of the item last started, empty when idle.
        /// </summary>
        private string _showing;

        public FeedbackController() {
        }

        /// <summary>
        /// Subscribes every handler below to its static event. Calling this twice adds each handler
        /// twice, so each event would then be queued twice.
        /// </summary>
        public void RegisterEvents() {
            OutpostAssignedEvent.On += OnOutpostAssignedEvent;
            QuestEvent.On += OnQuestEvent;
            QuestDailyEvent.On += OnQuestDailyEvent;
            AchievementEvent.On += OnAchievementEvent;
            RankUpEvent.On += OnRankUpEvent;
            ClearMapEvent.On += OnClearMapEvent;
            GroupWarEndEvent.On += OnGroupWarEndEvent;
            BattleReportEvent.On += OnBattleReportEvent;
            BattleStartEvent.On += OnBattleStartEvent;
            HasBeenAttackedEvent.On += OnHasBeenAttackedEvent;
            GroupJoinedEvent.On += OnGroupJoinedEvent;
            DeleteGroupEvent.On += OnDeleteGroupEvent;
            DismissedFromGroupEvent.On += OnDismissedFromGroupEvent;
            TransportPatrolEvent.On += OnTransportPatrolEvent;
            TransportRazziaEvent.On += OnTransportRazziaEvent;
            UnlockUnitEvent.On += OnUnlockUnitEvent;
            GroupRankChangedEvent.On += OnGroupRankChangedEvent;
            EasterTokenEvent.On += OnEasterTokenEvent;
            EasterRewardEvent.On += OnEasterRewardEvent;
            XmasTokenEvent.On += OnXmasTokenEvent;
            XmasRewardEvent.On += OnXmasRewardEvent;
            UserHofEvent.On += OnUserHofEvent;
            GroupHofEvent.On += OnGroupHofEvent;
            HappeningStartEvent.On += OnHappeningStartEvent;
            HappeningEndEvent.On += OnHappeningEndEvent;
            HappeningWinEvent.On += OnHappeningWinEvent;
            DurationItemExpiredEvent.On += OnDurationItemExpiredEvent;
            ChallengeRankUpEvent.On += OnChallengeRankUpEvent;
            UnlockChallengeEvent.On += OnUnlockChallengeEvent;
            OutpostRobberyEvent.On += OnOutpostRobberyEvent;
            OutpostRobbedEvent.On += OnOutpostRobbedEvent;
            TransportBlockEvent.On += OnTransportBlockEvent;
            HalloweenTokenEvent.On += OnHalloweenTokenEvent;
            HalloweenRewardEvent.On += OnHalloweenRewardEvent;
            GroupWarAssignmentFailedEvent.On += OnGroupWarAssignmentFailedEvent;
            NewFacebookFriendEvent.On += OnNewFacebookFriendEvent;
        }

        /// <summary>
        /// Feedback waits while a battle is active, an animated overlay is visible or the current
        /// fullscreen page asks for no feedback. Show checks this and Next does not.
        /// </summary>
        private bool IsFeedbackPaused() {
            return scene.Controllers.battle.IsActive() || AnimatedOverlay.IsVisible() || Fullscreen.IsNoFeedback();
        }

        /// <summary>
        /// Starts playback only from idle; while an item is showing it does nothing, so a running
        /// sequence moves on only through Next.
        /// </summary>
        public void Show() {
            if (_feedbackQueue.Count == 0 && _fullscreenQueue.Count == 0)
                return;
            if (_isShowing)
                return;
            if (IsFeedbackPaused())
                return;
            MaybeShow();
        }

        /// <summary>
        /// Advances to the next item even when nothing is showing, after logging an error, and
        /// skips the pause conditions that Show checks.
        /// </summary>
        public void Next() {
            if (!_isShowing)
                Debug.LogError($"Next() - but no feedback showing, simply continuing");
            MaybeShow();
        }

        public void Dump() {
        }

        private void MaybeShow() {
            // A fullscreen item is held back while Fullscreen has history, so popups can go ahead
            // of it. Its action opens a page through Fullscreen.Show, so this branch leaves this
            // object's active state as it is.
            if (_fullscreenQueue.Count > 0 && Fullscreen.IsHistoryEmpty()) {
                var first = _fullscreenQueue.Last;
                _fullscreenQueue.Remove(first);
                // The entry is removed before it runs, so an action that throws is dropped and
                // logged, and the recursive MaybeShow moves on to the next one. Recursion depth is
                // bounded by the number of queued entries.
                try {
                    first.Value.action();
                } catch (Exception e) {
                    Debug.LogException(e);
                    MaybeShow();
                    return;
                }

                _isShowing = true;
                _showing = first.Value.name;
                return;
            }

            if (_feedbackQueue.Count > 0) {
                var first = _feedbackQueue.Last;
                _feedbackQueue.Remove(first);
                try {
                    first.Value.action();
                } catch (Exception e) {
                    Debug.LogException(e);
                    MaybeShow();
                    return;
                }

                _isShowing = true;
                _showing = first.Value.name;
                // Only the popup branch activates this object.
                gameObject.SetActive(true);
                return;
            }

            // Reached when both queues are empty, or when only fullscreen items wait behind
            // existing history. It clears the showing state and hides this object, after which
            // Show can start again.
            _isShowing = false;
            _showing = string.Empty;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Destroys every existing child of showContainer, then adds and activates a fresh instance
        /// of the prefab, so only one feedback is present at a time. Unity defers Destroy to the
        /// end of the frame, so the old children still exist while the new one is added.
        /// </summary>
        private T AddOrReplace<T>(T prefab) where T : MonoBehaviour {
            for (var i = showContainer.transform.childCount - 1; i >= 0; i--) {
                Destroy(showContainer.transform.GetChild(i).gameObject);
            }
            var obj = showContainer.AddInstance(prefab);
            obj.SetActive(true);
            return obj;
        }

        /// <summary>
        /// Button handler that plays the click sound and then advances to the next item.
        /// </summary>
        public void OnNextClick() {
            Sound.BUTTON.Play();
            Next();
        }

        /// <summary>
        /// Searches from First, the most recently added entry, and removes only the first entry
        /// whose tag equals battleID. Only the popup queue is searched, and a report already on
        /// screen is not affected. Breaking right after Remove keeps the iteration from touching
        /// the detached node.
        /// </summary>
        public void DiscardBattleReport(int battleID) {
            for (var x = _feedbackQueue.First; x != null; x = x.Next) {
                if (x.Value.tag != battleID)
                    continue;
                _feedbackQueue.Remove(x);
                break;
            }
        }

        /// <summary>
        /// Queues a plain text message. The optional callback is handed to MessageFeedback, and the
        /// method returns this so calls can be chained.
        /// </summary>
        public FeedbackController AddFeedbackMessage(string message, Action callback = null) {
            _feedbackQueue.AddFirst(new TaggedAction("message(" + message + ")", () => {
                AddOrReplace(messageFeedbackPrefab).SetData(message, callback);
            }));
            return this;
        }

        /// <summary>
        /// An already completed step is dropped without calling Init. Otherwise Init runs now, at
        /// enqueue time rather than at show time, and a false result also drops the step.
        /// </summary>
        public FeedbackController AddTutorialStep(ATutorialStep step) {
            if (step.IsCompleted() || !step.Init())
                return this;
            _feedbackQueue.AddFirst(new TaggedAction("tutorial(" + step.GetType() + ")", () => {
                AddOrReplace(tutorialFeedbackPrefab).SetData(step);
            }));
            return this;
        }

        /// <summary>
        /// Shared path for most handlers. It labels the entry with the event's runtime type name
        /// and defers instantiating the prefab and calling InitFromEvent until the entry is
        /// dequeued.
        /// </summary>
        private void EnqueueFeedback<T>(AbstractFeedback<T> feedback, T e) where T : IServerEvent {
            _feedbackQueue.AddFirst(new TaggedAction(e.GetType().Name, () => {
                AddOrReplace(feedback).InitFromEvent(e);
            }));
        }

        /// <summary>
        /// Clear-map results, like group-war endings below, go to the fullscreen queue and open a
        /// page instead of a popup.
        /// </summary>
        private void OnClearMapEvent(ClearMapEvent e) {
            _fullscreenQueue.AddFirst(new TaggedAction(e.GetType().Name, () => {
                Fullscreen.Show<SectorLiberation>(p => p.OnClearMapEvent(e));
            }));
        }

        private void OnGroupWarEndEvent(GroupWarEndEvent e) {
            _fullscreenQueue.AddFirst(new TaggedAction(e.GetType().Name, () => {
                Fullscreen.Show<GroupWarOverviewPageController>(p => p.Init(e.groupWar, true));
            }));
        }

        private void OnOutpostAssignedEvent(OutpostAssignedEvent e) {
            EnqueueFeedback(outpostAssignedFeedbackPrefab, e);
        }

        private void OnQuestEvent(QuestEvent e) {
            EnqueueFeedback(questFeedbackPrefab, e);
        }

        private void OnQuestDailyEvent(QuestDailyEvent e) {
            EnqueueFeedback(questDailyFeedbackPrefab, e);
        }

        private void OnAchievementEvent(AchievementEvent e) {
            EnqueueFeedback(achievementFeedbackPrefab, e);
        }

        private void OnRankUpEvent(RankUpEvent e) {
            EnqueueFeedback(rankUpFeedbackPrefab, e);
        }

        /// <summary>
        /// Tagged with the battle ID so DiscardBattleReport can drop it before it is shown.
        /// </summary>
        private void OnBattleReportEvent(BattleReportEvent e) {
            _feedbackQueue.AddFirst(new TaggedAction(e.GetType().Name, e.battle.battleID, () => {
                var feedback = AddOrReplace(battleReportFeedbackPrefab);
                feedback.InitFromEvent(e);
            }));
        }

        /// <summary>
        /// Queued only if the battle's end time is still after the server's current time when the
        /// event arrives. A battle that is already over by then gets no feedback, and the time is
        /// not checked again at show time.
        /// </summary>
        private void OnBattleStartEvent(BattleStartEvent e) {
            if (e.battleStart.dtEnd > App.ServerNow)
                EnqueueFeedback(underAttackFeedbackPrefab, e);
        }

        /// <summary>
        /// The text uses the user's current rank from Models, not data from the event. The lookup
        /// key is "rank_" followed by that rank.
        /// </summary>
        private void OnHasBeenAttackedEvent(HasBeenAttackedEvent e) {
            var rankText = Models.i18n.Get("rank_" + Models.user.rank);
            AddFeedbackMessage(Models.i18n.Get("hasBeenAttackedMessage", "rankname", rankText), Sound.FEEDBACK.Play);
        }

        private void OnUnlockUnitEvent(UnlockUnitEvent e) {
            EnqueueFeedback(unlockUnitFeedbackPrefab, e);
        }

        /// <summary>
        /// Joining, group deletion and dismissal all build their message the same way, with the
        /// group text filled into the name placeholder.
        /// </summary>
        private void OnGroupJoinedEvent(GroupJoinedEvent e) {
            AddFeedbackMessage(Models.i18n.Get("group.joined.message", "name", e.groupText), Sound.NEW_MESSAGE.Play);
        }

        private void OnDeleteGroupEvent(DeleteGroupEvent e) {
            AddFeedbackMessage(Models.i18n.Get("group.deleted.message", "name", e.groupText), Sound.NEW_MESSAGE.Play);
        }

        private void OnDismissedFromGroupEvent(DismissedFromGroupEvent e) {
            AddFeedbackMessage(Models.i18n.Get("group.dismissed.message", "name", e.groupText), Sound.NEW_MESSAGE.Play);
        }

        /// <summary>
        /// Only the exact string "promote" counts as a promotion, which gives green text and the
        /// victory sound. Any other value, including null, is shown as a demotion in red with the
        /// defeat sound. The rank shown is read from Models.user.groupRank.
        /// </summary>
        private void OnGroupRankChangedEvent(GroupRankChangedEvent e) {
            var rank = Models.i18n.Get("group.rank." + Models.user.groupRank).Color(e.changeType == "promote" ? BraretiaColor.GREEN : BraretiaColor.RED);

            if (e.changeType == "promote")
                AddFeedbackMessage(Models.i18n.Get("group.rank.changed.promote", "rank", rank), Sound.VICTORY.Play);
            else
                AddFeedbackMessage(Models.i18n.Get("group.rank.changed.demote", "rank", rank), Sound.DEFEAT.Play);
        }

        private void OnTransportPatrolEvent(TransportPatrolEvent e) {
            EnqueueFeedback(patrolFeedbackPrefab, e);
        }

        private void OnTransportRazziaEvent(TransportRazziaEvent e) {
            EnqueueFeedback(razziaFeedbackPrefab, e);
        }

        private void OnEasterTokenEvent(EasterTokenEvent e) {
            EnqueueFeedback(easterTokenFeedbackPrefab, e);
        }

        private void OnEasterRewardEvent(EasterRewardEvent e) {
            EnqueueFeedback(easterRewardFeedbackPrefab, e);
        }

        private void OnXmasTokenEvent(XmasTokenEvent e) {
            EnqueueFeedback(xmasTokenFeedbackPrefab, e);
        }

        private void OnXmasRewardEvent(XmasRewardEvent e) {
            EnqueueFeedback(xmasRewardFeedbackPrefab, e);
        }

        private void OnUserHofEvent(UserHofEvent e) {
            EnqueueFeedback(userHofFeedbackPrefab, e);
        }

        private void OnGroupHofEvent(GroupHofEvent e) {
            EnqueueFeedback(groupHofFeedbackPrefab, e);
        }

        private void OnHappeningStartEvent(HappeningStartEvent e) {
            EnqueueFeedback(happeningStartFeedbackPrefab, e);
        }

        private void OnHappeningEndEvent(HappeningEndEvent e) {
            EnqueueFeedback(happeningEndFeedbackPrefab, e);
        }

        private void OnHappeningWinEvent(HappeningWinEvent e) {
            EnqueueFeedback(happeningWinFeedbackPrefab, e);
        }

        private void OnDurationItemExpiredEvent(DurationItemExpiredEvent e) {
            EnqueueFeedback(durationItemExpiredFeedbackPrefab, e);
        }

        private void OnChallengeRankUpEvent(ChallengeRankUpEvent e) {
            EnqueueFeedback(challengeRankUpFeedbackPrefab, e);
        }


        private void OnUnlockChallengeEvent(UnlockChallengeEvent e) {
            EnqueueFeedback(unlockChallengeFeedbackPrefab, e);
        }

        private void OnOutpostRobberyEvent(OutpostRobberyEvent e) {
            EnqueueFeedback(outpostRobberyFeedbackPrefab, e);
        }

        private void OnOutpostRobbedEvent(OutpostRobbedEvent e) {
            EnqueueFeedback(outpostRobbedFeedbackPrefab, e);
        }

        private void OnTransportBlockEvent(TransportBlockEvent e) {
            EnqueueFeedback(transportBlockedFeedbackPrefab, e);
        }

        private void OnHalloweenTokenEvent(HalloweenTokenEvent e) {
            EnqueueFeedback(halloweenTokenFeedbackPrefab, e);
        }

        private void OnHalloweenRewardEvent(HalloweenRewardEvent e) {
            EnqueueFeedback(halloweenRewardFeedbackPrefab, e);
        }

        private void OnNewFacebookFriendEvent(NewFacebookFriendEvent e)
        {
            EnqueueFeedback(newFacebookFriendFeedbackPrefab, e);
        }

        /// <summary>
        /// A fixed message with no placeholders.
        /// </summary>
        private void OnGroupWarAssignmentFailedEvent(GroupWarAssignmentFailedEvent e) {
            AddFeedbackMessage(Models.i18n.Get("groupWar.queue.assigning.failed"), Sound.NEW_MESSAGE.Play);
        }
    }
}
