/*
 * Displays the challenge mode: a leaderboard loaded from the server, the player's challenge rank
 * with progress to the next rank, and a level picker whose units and awards come from per-level
 * config tables. OnEnable subscribes Refresh to user-model changes and shows a loading placeholder
 * until GetChallengeOverview hands its result to RefreshRanking. Refresh keeps the slider range
 * and the shared _level in step with the player's progress, and SetLevel redraws the units and
 * awards for _level. The start button turns the units of _level into a BattleTargetModel and fades
 * into a battle, so _level must be set first.
 */
using models;
using scene;
using scene.audio;
using drataVio.core;
using drataVio.core.actions;
using battle;
using drataVio.models;
using drataVio.models.profiles;
using drataVio.models.types;
using drataVio.town;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace prefabs
{
    public class Challenge : FullscreenWindow
    {
        #region public fields

        public GameObject rankingContainer;
        public GameObject rankingLoadingContainer;

        public RankingChallengeEntry[] rankingTopThree;
        public RankingChallengeEntry[] rankingMyRange;

        public Text levelText;
        public Slider levelSlider;
        public ChallengeUnit[] units;

        public ChallengeAwardEntry awardPrefab;
        public GameObject awardContainer;

        /// <summary>
        /// Created in Awake; each SetLevel call brackets its AddTo calls with Mark and Trim on this
        /// pool, so award entries are reused between levels.
        /// </summary>
        private GOPool<ChallengeAwardEntry> _awardPool;

        public Image rankImage;
        public Text rankText;
        public Slider rankSlider;
        public Text rankProgressText;
        public Text rankBonusText;

        #endregion

        #region private fields

        /// <summary>
        /// Selected challenge level, 1-based, so config arrays are read at _level - 1; 0 means no
        /// level has been picked yet.
        /// </summary>
        private int _level;

        #endregion

        #region callbacks

        public void Awake()
        {
            // Runs before OnEnable on the same object, so the pool exists before the first
            // SetLevel.
            _awardPool = GOPool.Create(awardPrefab);
        }

        public void OnEnable()
        {
            // ranking
            Models.AddListener(Models.Types.user, Refresh);
            rankingContainer.SetActive(false);
            rankingLoadingContainer.SetActive(true);

            // RefreshRanking swaps the loading placeholder for the ranking once the result
            // arrives.
            new GetChallengeOverview().Run(RefreshRanking);
        }

        public void OnDisable()
        {
            // Balances the AddListener in OnEnable so a hidden window no longer reacts to user
            // changes.
            Models.RemoveListener(Refresh);
        }

        private void Refresh()
        {
            // slider value
            var max = GetMaxLevel();
            // An unset level, or one just below the max, jumps to the max; e.g. max grows from 5
            // to 6 with _level at 5, so the picker moves to the newly unlocked level 6.
            if (_level == 0 || _level == max - 1)
            {
                _level = max;
            }
            levelSlider.maxValue = max;
            // Assigning a different value goes through the slider's change path to
            // OnSliderChanged; an unchanged value raises no change, so SetLevel is called directly
            // to redraw.
            if ((int)levelSlider.value != _level)
            {
                levelSlider.value = _level;
            }
            else
            {
                SetLevel(_level);
            }

            // rank
            RefreshRank();
        }

        private void RefreshRank()
        {
            // rank reward
            var rank = Models.user.challengeRank;
            var rankPoints = Models.user.challengeRankPoints;
            rankText.text = "" + rank;
            // Rank sprites exist per block of ten: rank 27 uses the sprite for 20, rank 9 the one
            // for 0.
            rankImage.sprite = scene.ResourceHolder.challengeRanksNamed[rank - (rank % 10)];
            rankBonusText.text = Models.i18n.Get("challenge.rankBonus", new object[] { "bonus", rank });

            // rank progress
            var ranks = Models.con.challengeRanks;
            // challengeRanks holds cumulative thresholds, and ranks[r] is the point total that
            // ends rank r. With ranks {100, 250}, rank 1 and 180 points: prev 100, next 250, max
            // 150, have 80, slider about 53.
            if (rank < ranks.Length)
            {
                // rank progress
                var prev = rank == 0 ? 0 : ranks[rank - 1];
                var next = ranks[rank];
                var max = next - prev;
                // Caps points beyond the next threshold so the bar and text never exceed 100
                // percent.
                var have = Math.Min(rankPoints - prev, max);
                rankSlider.value = ((float)have / max) * 100;
                rankProgressText.text = Utilities.ShortNum(have, false) + " / " + Utilities.ShortNum(max, false);
            }
            else
            {
                // Past the last threshold there is no next rank: the bar stays full and the text
                // shows only the points earned above the last threshold.
                rankSlider.value = 100;
                rankProgressText.text = Utilities.ShortNum(rankPoints - ranks[ranks.Length - 1], false);
            }
        }

        private void RefreshRanking(GetChallengeOverview.Result result)
        {
            // Each top-players result fills the entry with the same index.
            for (var i = 0; i < result.topPlayersRanking.Length; i++)
            {
                rankingTopThree[i].SetData(result.topPlayersRanking[i]);
            }

            // my range ranking
            int i2;
            for (i2 = 0; i2 < result.myRangeRanking.Length; i2++)
            {
                rankingMyRange[i2].SetData(result.myRangeRanking[i2]);
                rankingMyRange[i2].SetActive(true);
            }
            // i2 continues from the last filled slot, so every slot without a matching result is
            // hidden.
            for (; i2 < rankingMyRange.Length; i2++)
            {
                rankingMyRange[i2].SetActive(false);
            }

            // display
            rankingLoadingContainer.SetActive(false);
            rankingContainer.SetActive(true);
        }

        private void SetLevel(int level)
        {
            var max = GetMaxLevel();
            // Clamps to [1, max]: slider value 0 becomes 1, and anything above the unlocked max
            // becomes max.
            _level = Math.Max(1, Math.Min(level, max));
            levelText.text = Models.i18n.Get("challenge.level", new object[] { "level", _level });

            // units
            var units = Models.con.challengeUnits[_level - 1];
            // Unit counts are ints, so the average is truncated: counts {3, 3, 4} sum to 10 and
            // give 3.
            var sum = units.Sum(num => num);
            var avg = sum / units.Length;
            // Each UI slot shows the count at its own index, colored by how it compares to the
            // average.
            for (int i = 0, size = this.units.Length; i < size; i++)
            {
                this.units[i].SetData(units[i], avg);
            }

            // reward
            _awardPool.Mark();

            // regular reward
            var exp = Models.con.challengeRankPoints[_level - 1];
            // The rank-point award comes first in the list.
            _awardPool.AddTo(awardContainer).SetData("exp", exp);

            // Below the highest unlocked level only a money award is listed, with amount -1 so the
            // entry shows "?"; other award types are skipped.
            Dictionary<string, int> awards = Models.con.challengeAwards[_level - 1];
            foreach (var reward in awards)
            {
                // rank rewards are only shown on max level
                if (_level != max)
                {
                    if (reward.Key == "money")
                    {
                        // money reward shown with an unknown amount
                        _awardPool.AddTo(awardContainer).SetData("money", -1);
                    }
                    continue;
                }

                _awardPool.AddTo(awardContainer).SetData(reward.Key, reward.Value);
            }

            // Closes the Mark and AddTo sequence begun above.
            _awardPool.Trim();
        }

        private int GetMaxLevel()
        {
            // One level beyond the cleared level, capped by the configured level count:
            // challengeLevel 3 with 10 levels gives 4, and challengeLevel 10 gives 10.
            return Math.Min(Models.user.challengeLevel + 1, Models.con.challengeUnits.Length);
        }

        #endregion

        #region events

        public void OnSliderChanged()
        {
            // The slider's float value is truncated to a whole level.
            SetLevel((int)levelSlider.value);
        }

        public void OnStartButtonClick()
        {
            Sound.BUTTON.Play();

            // battle target data
            var unitsArray = Models.con.challengeUnits[_level - 1];
            var units = new Dictionary<string, int>();
            // Zero counts are skipped; each remaining count is keyed by the defense unit type at
            // the same index, and Add throws if two indexes share a type.
            for (int i = 0, size = unitsArray.Length; i < size; i++)
            {
                var num = unitsArray[i];
                if (num <= 0) continue;
                units.Add(Models.con.defenseUnits[i].type, num);
            }
            // Largest unit groups first, with ties ordered by type name so the assignment is
            // repeatable.
            var orderedUnits = units
                .OrderByDescending(e => e.Value)
                .ThenBy(e => e.Key);
            // Positions with the highest effect value come first; ties go to the higher position
            // number.
            var positions = Models.con.defensePositions
                .OrderByDescending(e => e.effectValue)
                .ThenByDescending(e => e.position)
                .ToList();
            var eventItemConfigs = new Dictionary<string, int>();
            int j = 0;
            foreach (var unit in orderedUnits) {
                // The j-th largest group gets the j-th best position, so there must be at least as
                // many defense positions as unit types.
                eventItemConfigs.Add(unit.Key, positions[j++].position);
            }
            // The target id is 1000 plus the level, e.g. level 4 gives 1004.
            var target = new BattleTargetModel(1000 + _level, NpcProfile.Wessex(), units, eventItemConfigs, "default");

            // show
            scene.transitions.Transitions.FadeTo(
                new ChallengeTownController.BattleStartState(target),
                () => {
                    // The transition's callback opens the Challenge window again.
                    Fullscreen.Show<Challenge>();
                });
        }

        #endregion
    }
}
