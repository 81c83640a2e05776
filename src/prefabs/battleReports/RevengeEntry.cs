/*
 * Shows a possible-revenge row with a per-second countdown to dtRevengeEnd and its loot. Its
 * button fetches the revenge opponent and opens the details page.
 */
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

using GetBattles = drataVio.core.actions.GetBattles;
using Timer = drataVio.core.TimerController.Timer;

namespace prefabs.battleReports
{
	public class RevengeEntry : ABattleReportsEntry<GetPossibleRevenges.Entry>
	{
		public Text timeText;

		private Timer _timer;

		private void OnDisable()
		{
			if (_timer != null)
			{
				TimerController.DeregisterTimer(_timer);
				_timer = null;
			}
		}

		protected override void RenderView()
		{
			// Rows are reused for new data, so the old timer is removed before a new one is
			// registered; OnDisable removes it as well.
			if (_timer != null)
			{
				TimerController.DeregisterTimer(_timer);
				_timer = null;
			}

			_timer = TimerController.RegisterTimer(_entry.dtRevengeEnd, OnSecondTick, 1);
			// The countdown is filled once right away, so the text is correct before the first
			// tick.
			OnSecondTick((_entry.dtRevengeEnd - App.ServerNow).TotalSeconds);

			loot.Init(_entry.loot, _entry.rankPoints);
		}

		public void OnRevengeButtonClick()
		{
			Sound.BUTTON.Play();

			new GetRevengeOpponent(_entry.battleID).Run((result) => { Window.Show<RevengeDetailsPage>((p) => { p.UpdateData(result.revenge); }); });
		}

		private void OnSecondTick(double remaining)
		{
			timeText.text = Utilities.FormatTime(remaining);
		}
	}
}
