/*
 * Fills the top-of-ranking preview card through a visitor. SetData stores the ranking and lets the
 * profile pick the matching Visit overload. A player entry shows a lazily created profile image,
 * name, group and score. Its reward comes from the happening or hall-of-fame table, and the button
 * opens that profile. A group entry hides the player parts, shows its logo, boss name, score and
 * group reward, and clears the button's listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using drataVio.core;
using drataVio.core.actions;
using prefabs.profile;
using drataVio.models.types;
using drataVio.models;
using static drataVio.core.actions.GetRanking;
using drataVio.models.profiles;

namespace prefabs.rankings
{
    public class RankingPreviewProfile : MonoBehaviour, IRankProfileView
    {
        [Header("PreviewImage")]
        public GameObject userImageContainer;
        public ProfileImage userImagePrefab;
        public Logo groupImage;

        [Header("ProfileInfo")]
        public ProfileInfo player;
        public ProfileInfo group;

        [Header("Reward")]
        public Text amount;

        [Header("Private exposed fields")]
        [SerializeField] private Button _button;

        private Ranking _ranking;
        /// <summary>
        /// Instantiated on first use into userImageContainer and reused after that.
        /// </summary>
        private ProfileImage _userImage;

        public void SetData(IRankProfile profile, Ranking ranking)
        {
            // Must be set before Accept, because the Visit methods read it to choose the reward
            // table.
            _ranking = ranking;
            profile.Accept(this);
        }

        private void SetProfileLink(IUserProfile profile)
        {
            // Earlier listeners are cleared first so that reusing the card does not stack click
            // handlers.
            _button.onClick.RemoveAllListeners();
            _button.onClick.AddListener(delegate
            {
                scene.audio.Sound.WINDOW_OPEN.Play();
                UserHelpers.DisplayProfile(profile);
            });

        }

        private void SetRewardText(int coins)
        {
            amount.text = coins.ToString("N0");
        }

        public void Visit(UserRankProfile profile)
        {
            //IRankProfileView
            ShowProfile(profile);
            // With a score of 0, the group and score lines are left blank.
            player.Show(profile.name, 
                        profile.score > 0 ? UserHelpers.GroupText(profile) : String.Empty, 
                        profile.score > 0 ? Models.i18n.Get("ranking.score") + ": " + profile.score.ToString("N0") : String.Empty);
            groupImage.SetActive(false);
            group.Hide();

            //Rewards...
            if (_ranking == Ranking.Happening)
            {
                SetRewardText(Ranking.GetHappeningReward(profile.position));
            }
            else
            {
                // Every ranking other than the happening uses the hall-of-fame reward table.
                SetRewardText(Ranking.GetHofReward(profile.position));
            }

            //link building...
            SetProfileLink(profile);
        }

        public void Visit(GroupRankProfile profile)
        {
            //IRankProfileView
            HideProfile();
            player.Hide();
            groupImage.SetActive(true);
            groupImage.SetData(profile, true);
            group.Show(profile.name, 
                       profile.score > 0 ? profile.bossName : String.Empty, 
                       profile.score > 0 ? Models.i18n.Get("ranking.score") + ": " + profile.score.ToString("N0") : String.Empty);

            //Rewards...
            SetRewardText(Ranking.GetGroupHofReward(profile.position));
            // Group entries open nothing when clicked, so handlers from an earlier player entry
            // are removed.
            _button.onClick.RemoveAllListeners();
        }

        private void ShowProfile(UserRankProfile profile)
        {
            // Unity's bool conversion treats a destroyed instance as missing, so one is created
            // again.
            if (!_userImage) _userImage = userImageContainer.AddInstance(userImagePrefab);
            _userImage.SetActive(true);
            _userImage.SetData(profile);
        }

        private void HideProfile()
        {
            if (_userImage) _userImage.SetActive(false);
        }
    }
}
