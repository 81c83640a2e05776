/*
 * Fills a report row's opponent column through the profile visitor. User profiles show logo, name,
 * rank icon and group; NPCs show only logo and name.
 */
using drataVio.core;
using drataVio.models.profiles;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.battleReports
{
	public class BattleReportsOpponentView : MonoBehaviour, IProfileView
	{
		public Logo opponentLogo;

		public Image opponentRankIcon;
		public Text opponentName;
		public Text opponentGroupName;

		#region Visitors

		/// <summary>
		/// These fields are re-enabled because a reused row may have been hidden by an NPC entry.
		/// </summary>
		public void Visit(IUserProfile profile)
		{
			opponentRankIcon.SetActive(true);
			opponentGroupName.SetActive(true);
			opponentLogo.SetData(profile, true);
			opponentName.text = profile.name;
			opponentRankIcon.sprite = UserHelpers.RankIcon(profile);
			opponentGroupName.text = UserHelpers.GroupText(profile);
		}

		public void Visit(INpcProfile profile)
		{
			opponentRankIcon.SetActive(false);
			opponentGroupName.SetActive(false);
			opponentName.text = profile.name;
			opponentLogo.SetData(profile, true);
		}

		/// <summary>
		/// Group and admin profiles change nothing, so the row keeps its previous contents.
		/// </summary>
		public void Visit(IGroupProfile profile)
		{
		}

		public void Visit(IAdminProfile profile)
		{
		}

		#endregion
	}
}
