/*
 * Renders one challenge leaderboard row from a server profile: position, score, name, logo, group,
 * and a rank badge chosen by tens.
 */
using models;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using drataVio.models.types;
using UnityEngine.UI;
using UnityEngine;

namespace prefabs
{
    public class RankingChallengeEntry : MonoBehaviour
    {
        #region public fields

        public Image backgroundImage;

        public Text textPosition;
        public Logo logo;

        public Image imgPosition;

        public Image imgChallengeRank;
        public Text textChallengeRank;

        public Text textUsername;
        public Text textGroupName;
        public Text textScore;

        #endregion

        #region private methods

        void SetPosition(int position)
        {
            // A position of zero or less shows "-"; otherwise N0 adds the culture's digit
            // grouping.
            textPosition.text = position <= 0 ? "-" : position.ToString("N0");
            imgPosition.sprite = Ranking.GetPositionSprite(position);
        }

        #endregion

        #region public methods

        public void SetData(GetChallengeOverview.ChallengeRankProfile profile)
        {
            SetPosition(profile.position);

            textScore.text = profile.score.ToString("N0");
            textUsername.text = profile.name;

            logo.SetData(profile, true);
            logo.gameObject.SetActive(true);

            // The player's own row is drawn blue and all other rows black.
            backgroundImage.color = Models.user.userID == profile.userID ? BraretiaColor.BLUE : BraretiaColor.BLACK;

            imgChallengeRank.SetActive(true);
            // Same rank-by-tens sprite lookup as the player's own rank: rank 27 uses the sprite
            // for 20.
            imgChallengeRank.sprite = scene.ResourceHolder.challengeRanksNamed[profile.challengeRank - (profile.challengeRank % 10)];
            textChallengeRank.text = profile.challengeRank.ToString("N0");

            textGroupName.text = UserHelpers.GroupText(profile);
        }

        #endregion
    }
}
