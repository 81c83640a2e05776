/*
 * Renders a finished battle's row state and loot. The details button fetches the full battle info,
 * then opens either the playback or the result window.
 */
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.types.Reports;
using scene.audio;
using scene;
using scene.transitions;
using UnityEngine;

namespace prefabs.battleReports
{
	public abstract class AReportsEntry<T> : ABattleReportsEntry<T> where T : GetBattles.AExtEntry
	{
		public BattleReportsState state;

		protected override void RenderView()
		{
			state.Render(_entry);
			// Loot is doubled only for a won battle with lootDoubled set, matching
			// BattleReport.Init.
			loot.Init(_entry.result == BattleResult.win && _entry.lootDoubled ? _entry.loot * 2 : _entry.loot, _entry.rankPoints);
		}

		public void OnDetailsButtonClick()
		{
			Sound.BUTTON.Play();

			new GetBattleInfo(_entry.battleID).Run((result) =>
			{
				// An undecided battle opens its playback, which leads back to the reports page.
				// Otherwise the result window opens.
				if (result.winner == "none")
				{
					Transitions.FadeTo(Controllers.battle.GetBattlePlay(result), () => { Fullscreen.Show<BattleReportsPageController>(); });
				}
				else
				{
					Fullscreen.Show<BattleReport>((p) => { p.Init(result); });
				}
			});
		}
	}
}
