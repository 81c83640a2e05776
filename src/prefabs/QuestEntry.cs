/*
 * Shows one quest as a row of an InfiniteScroller. SetData stores the user's quest and its
 * definition from GetCon, then RefreshView redraws the icon, title, countdown, objective lines,
 * progress bar and reward from those two fields. Daily quests get a countdown timer registered
 * with TimerController, and the entry holds at most one timer at a time. The claim button runs a
 * ClaimQuestReward action and shows the returned reward in an animated overlay.
 */
using System;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using static drataVio.models.Constants;
using static drataVio.models.User;
using models;
using prefabs.ui.overlay.animated;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class QuestEntry : InfiniteScroller<UserQuest>.Entry
    {
        public Image icon;
        public Image newMarker;
        public Text title;

        public QuestObjective[] objectives;

        public Slider progress;
        public Text progressText;

        public Text countdown;

        public QuestReward reward;

        private UserQuest _quest;
        private Quest     _questCon;
        /// <summary>
        /// Null whenever the quest isn't daily or the entry has been disabled.
        /// </summary>
        private TimerController.Timer _timer;

        /// <summary>
        /// Drops the timer so a hidden entry stops getting ticks; the next SetData registers a new
        /// one if needed.
        /// </summary>
        private void OnDisable()
        {
            if (_timer != null)
            {
                TimerController.DeregisterTimer(_timer);
                _timer = null;
            }
        }

        public override void SetData(UserQuest data)
        {
            _quest = data;
            // The definition has to be cached before RefreshView, since every Refresh step reads
            // _questCon.
            _questCon = _quest.GetCon();

            RefreshView();
        }

        private void RefreshView()
        {
            RefreshIcon();
            RefreshTitle();
            RefreshCountdown();
            RefreshObjectives();
            RefreshProgress();
            RefreshReward();
        }

        private void RefreshIcon()
        {
            icon.sprite = _questCon.GetIcon();
            newMarker.SetActive(_quest.isNew);
        }

        private void RefreshTitle()
        {
            var prependix = (string.Empty);
            if (_questCon.isDaily)
            {
                prependix += ("[" + Models.i18n.Get("dailyQuest") + "] ").Color(BraretiaColor.GOLD);
            }
            
            title.text = prependix + _questCon.GetTitle();
        }

        private void RefreshObjectives()
        {
            // Fills the first min(slots, objectives) slots and hides the rest; e.g. 3 slots and 2
            // objectives fill slots 0 and 1 and hide slot 2, while 5 objectives show only the
            // first 3.
            var i = 0;
            for (int count = Math.Min(objectives.Length, _quest.objectives.Length); i < count; ++i)
            {
                objectives[i].SetData(_quest.objectives[i]);
            }

            for (; i < objectives.Length; ++i)
            {
                objectives[i].Hide();
            }
        }

        private void RefreshReward()
        {
            reward.SetData(_quest);
        }

        private void RefreshCountdown()
        {
            countdown.SetActive(_questCon.isDaily);

            // SetData can run again on the same entry, so the previous quest's timer is removed
            // before any new one is made.
            if (_timer != null)
            {
                TimerController.DeregisterTimer(_timer);
                _timer = null;
            }

            if (!_questCon.isDaily)
            {
                return;
            }

            // Daily quests are expected to carry dtEnd, because .Value throws on an empty
            // nullable.
            var end = _quest.dtEnd.Value;
            _timer = TimerController.RegisterTimer(end, OnCountdownTick, 1);
            // Fills the text at once with the seconds left until dtEnd by server time, rather than
            // waiting for the timer's callback.
            OnCountdownTick((end - App.ServerNow).TotalSeconds);
        }

        private void OnCountdownTick(double remaining)
        {
            countdown.text = Models.i18n.Get("dailyRemaining", "remaining", Utilities.FormatTime(remaining).Color(BraretiaColor.GREEN));
        }

        private void RefreshProgress()
        {
            // The bar only shows for a single objective needing more than one step; e.g. required
            // 2000 and progress 1500 gives "1,500/2,000" in an English culture, while two
            // objectives or required 1 hide it.
            var showProgress = _quest.objectives.Length == 1 && _quest.objectives[0].required > 1;
            progress.SetActive(showProgress);

            if (!showProgress)
            {
                return;
            }

            var objective = _quest.objectives[0];
            progress.maxValue = objective.required;
            progress.value = objective.progress;
            progressText.text
                = objective.progress.ToString("#,0.##")
                  + "/"
                  + objective.required.ToString("N0");
        }

        #region Button Events

        public void OnClaimRewardClick()
        {
            new ClaimQuestReward(new ActionButton(reward.claimButton), _quest.questID)
                .Run(result =>
                {
                    AnimatedOverlay.Show(result.reward);
                });

        }

        #endregion
    }
}
