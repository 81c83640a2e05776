/*
 * Fills one highlighted player row from a user profile and a score. The row is hidden entirely
 * when the score is zero, so empty slots do not show.
 */
using drataVio.core;
using drataVio.models.profiles;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class GroupWarSpecialPlayer : MonoBehaviour
    {
        public Text score;
        public Logo groupImage;
        public Logo playerImage;
        public Text playerName;
        public Image rankIcon;

        public void SetData(IUserProfile profile, int value)
        {
            if (value == 0)
            {
                gameObject.SetActive(false);
                return;
            }

            playerName.text = profile.name;
            // Names of players in the viewer's own group (same groupID as Models.group) are drawn
            // blue, and all others red.
            playerName.color = profile.group.groupID == drataVio.models.Models.group.groupID ? models.BraretiaColor.BLUE : models.BraretiaColor.RED;
            playerImage.SetData(profile, true);
            groupImage.SetData(profile.group, false);
            rankIcon.sprite = drataVio.models.Models.con.GetRankSprite(profile.rank);
            score.text = value.ToString("N0");
            gameObject.SetActive(true);
        }
    }
}
