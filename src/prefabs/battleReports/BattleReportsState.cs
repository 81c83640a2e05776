/*
 * Draws a report row's status: the result sprite, a colored result label and the local end time.
 * NPC challenge battles also show a number taken from the sector.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models.profiles;
using drataVio.models.types.Reports;
using models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;

namespace prefabs.battleReports
{
	public class BattleReportsState : MonoBehaviour
	{
		public BattleResultSprites battleResultSprites;

		public Image stateImage;

		public Text stateText;

		public Image stateButtonImage;

		public Text stateButtonText;

		public Text timeText;

		public void Render(GetBattles.AExtEntry entry)
		{
			stateImage.sprite = battleResultSprites.GetSprite(entry);
			stateText.text = string.Empty;

			stateButtonImage.color = GetColor(entry.result);
			stateButtonText.color = GetColor(entry.result);
			stateButtonText.text = entry.result.GetI18n();

			timeText.text = Utilities.FormatShortDayTime(entry.dtEnd.ToLocalTime());

			if (entry.opponent is INpcProfile && drataVio.models.Constants.Sector.IsChallenge(entry.sectorID))
			{
				// The number is sectorID minus 1000, so sector 1007 shows 7.
				stateText.text = (entry.sectorID - 1000).ToString();
			}
		}

		/// <summary>
		/// Wins are blue, losses red and every other result green.
		/// </summary>
		private static Color GetColor(BattleResult result)
		{
			switch (result)
			{
				case BattleResult.win:
					return BraretiaColor.BLUE;
				case BattleResult.lose:
					return BraretiaColor.RED;
				default:
					return BraretiaColor.GREEN;
			}
		}
	}
}
