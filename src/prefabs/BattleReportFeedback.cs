/*
 * Shows a battle result popup: it decides from the attacker's user ID whether the local player
 * attacked and won, then builds a battle list entry seen from the player's side and hands it to
 * the report row.
 */
using drataVio.core;
using UnityEngine;
using System;
using drataVio.core.actions;
using drataVio.core.serverEvent;
using drataVio.models;
using drataVio.models.profiles;
using drataVio.models.types;
using Reports = drataVio.models.types.Reports;
using models;
using prefabs.battleReports;
using scene.audio;
using Object = UnityEngine.Object;

namespace prefabs
{
	public class BattleReportFeedback : AbstractFeedback<BattleReportEvent>
	{
		public ReportsEntry report;

		private bool _playerIsAttacker;
		private bool _playerIsWinner;

		/// <summary>
		/// The victory or defeat sound reads the flag set in SetData, so InitFromEvent must run
		/// before the object is enabled.
		/// </summary>
		private void OnEnable()
		{
			if (_playerIsWinner)
			{
				Sound.VICTORY.Play();
			}
			else
			{
				Sound.DEFEAT.Play();
			}
		}

		public override AbstractFeedback InitFromEvent(BattleReportEvent e)
		{
			SetData(e.battle);
			return this;
		}

		private void SetData(GetBattleInfo.Result bi)
		{
			_playerIsAttacker = ((UserProfile)bi.attacker).userID == Models.user.userID;
			// The winner is a side name; e.g. a defending player wins only when winner is
			// "defender".
			_playerIsWinner =
				(_playerIsAttacker && bi.winner == "attacker") ||
				(!_playerIsAttacker && bi.winner == "defender");

			var battle = new GetBattles.Entry
			{
				battleID = bi.battleID,
				opponent = _playerIsAttacker ? bi.defender : bi.attacker,
				loot = _playerIsAttacker ? bi.battle.attacker.loot : bi.battle.defender.loot,
				sectorID = bi.sectorID,
				role = _playerIsAttacker ? Reports.BattleRole.attacker : Reports.BattleRole.defender,
				result = _playerIsWinner ? Reports.BattleResult.win : Reports.BattleResult.lose,
				rankPoints = _playerIsAttacker ? bi.battle.attacker.rankPoints : bi.battle.defender.rankPoints,
				dtEnd = bi.dtEnd,
				revengeID = bi.revengeID
			};

			report.SetData(battle);
		}

		/// <summary>
		/// Any click on details or profile just advances to the next feedback.
		/// </summary>
		public void OnDetailsOrProfileClick()
		{
			Feedback.Next();
		}
	}
}
