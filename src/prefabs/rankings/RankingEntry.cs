/*
 * Row of the scrolling ranking list. SetData sends the profile through Accept to the Visit
 * overload for a user or a group. That overload hides the rank and reward images, fills position,
 * logo, info text and score, and then picks a reward or a rank based on which ranking the owning
 * RankingScroller shows. Init must run before SetData, because each Visit reads _scroller.ranking.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using drataVio.models.types;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.rankings
{
    public class RankingEntry : InfiniteScroller<GetRanking.IRankProfile>.Entry, GetRanking.IRankProfileView
    {
        [Header("Position")]
        public Text position;
        public Image positionImage;

        [Header("Profile")]
        public Logo logo;
        public ProfileInfo profile;
        public Text score;

        [Header("Rank or Reward")]
        public Image rankImage;

        public Text rewardAmount;
        public Image rewardImage;
        public Sprite[] rewardSprites;

        private RankingScroller _scroller;

        public override void Init(InfiniteScroller scroller)
        {
            // The as cast leaves this null for any scroller that isn't a RankingScroller.
            _scroller = scroller as RankingScroller;
        }

        public override void SetData(GetRanking.IRankProfile data)
        {
            data.Accept(this);
        }

        private void SetInfo(string top, string middle, string bottom, string scoreText)
        {
            profile.Show(top, middle, bottom);
            score.text = scoreText;
        }

        /// <summary>
        /// Scales for positions 4 to 10, which share the fourth sprite; positions 1 to 3 go back to
        /// unit scale.
        /// </summary>
        private static readonly Vector3 defaultAmountScale = Vector3.one * 1.25f;

        private static readonly Vector3 defaultImageScale = Vector3.one * 0.7f;

        private void ShowRank(int rank)
        {
            // -1 means there is no rank to show, so the image stays hidden from the reset in
            // Visit.
            if (rank == -1)
            {
                return;
            }

            rankImage.SetActive(true);
            rankImage.sprite = Models.con.GetRankSprite(rank);
        }

        private void ShowRewardImage(int position)
        {
            rewardImage.SetActive(true);
            // Positions 1 to 3 pick sprites 0 to 2 and any other position picks sprite 3; e.g.
            // position 2 uses rewardSprites[1] at scale 1, while position 7 uses rewardSprites[3]
            // with the amount enlarged to 1.25 and the image shrunk to 0.7.
            rewardImage.sprite = rewardSprites[position <= 3 ? position - 1 : 3];

            if (position <= 3)
            {
                rewardAmount.rectTransform.localScale = Vector3.one;
                rewardImage.rectTransform.localScale = Vector3.one;
            }
            else
            {
                rewardAmount.rectTransform.localScale = defaultAmountScale;
                rewardImage.rectTransform.localScale = defaultImageScale;
            }
        }

        private void SetRewardText(int coins)
        {
            rewardAmount.text = coins.ToString("N0");
        }

        private void SetPosition(int pos)
        {
            position.text = pos.ToString("N0");
            positionImage.sprite = Ranking.GetPositionSprite(pos);
        }

        private void ShowRewardOrRank(int position, int rank, int coins)
        {
            // Only the top ten get a reward image and coin amount; e.g. position 11 falls back to
            // the rank.
            if (position > 10)
            {
                ShowRank(rank);
                return;
            }

            ShowRewardImage(position);
            SetRewardText(coins);
        }

        #region GetRanking.IRankProfileView implementation

        public void Visit(GetRanking.UserRankProfile profile)
        {
            logo.SetData(profile, true);

            rankImage.SetActive(false);
            rewardImage.SetActive(false);

            SetPosition(profile.position);
            SetInfo(profile.name, UserHelpers.GroupText(profile), string.Empty, profile.score.ToString("N0"));

            // Hall-of-fame and happening rankings pay rewards by position; any other user ranking
            // shows only the rank.
            if (_scroller.ranking == Ranking.Hof)
            {
                ShowRewardOrRank(profile.position, profile.rank, Ranking.GetHofReward(profile.position));
            }
            else if (_scroller.ranking == Ranking.Happening)
            {
                ShowRewardOrRank(profile.position, profile.rank, Ranking.GetHappeningReward(profile.position));
            }
            else
            {
                ShowRank(profile.rank);
            }
        }

        public void Visit(GetRanking.GroupRankProfile profile)
        {
            logo.SetData(profile, true);
            rankImage.SetActive(false);
            rewardImage.SetActive(false);

            SetPosition(profile.position);
            SetInfo(
                profile.name,
                Models.i18n.Get("founder") + ": " + profile.bossName,
                Models.i18n.Get("groupMembers") + ": " + profile.numMembers + "/" + 20,
                profile.score.ToString("N0")
            );

            // Only HofGroups shows rewards. Groups pass rank -1, so positions past 10 leave this
            // column empty.
            if (_scroller.ranking == Ranking.HofGroups)
            {
                ShowRewardOrRank(profile.position, -1, Ranking.GetGroupHofReward(profile.position));
            }
        }

        #endregion
    }
}
