/*
 * Fills one member row of a group-war stats list from a GroupWarMemberStats record: logo, name and
 * rank sprite, then either the formatted point total or a shadow overlay with a blank score.
 */
using UnityEngine;
using UnityEngine.UI;
using drataVio.models;
using drataVio.core.actions;

namespace prefabs
{
	public class GroupWarInfoMemberStatsEntry : MonoBehaviour
	{
		public GameObject shadow;
		public Logo logo;
		public Text memberName;
		public Image rankIcon;
		public Text score;
		
		public void SetData(GetGroupWarInfo.GroupWarMemberStats stats)
		{
			logo.SetData(stats.profile, true);
            memberName.text = stats.profile.name;
            rankIcon.sprite = Models.con.GetRankSprite(stats.profile.rank);

		    // Zero and negative points are treated the same, as no contribution, and switch the
		    // shadow on.
		    if (stats.points > 0)
		    {
                shadow.SetActive(false);
                score.text = stats.points.ToString("N0");
		    }
		    else
		    {
                shadow.SetActive(true);
                score.text = string.Empty;
		    }
        }
	}
}
