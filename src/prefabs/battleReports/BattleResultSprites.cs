/*
 * Picks the status icon for a report row. Group war entries choose between the attack and defense
 * group sets by role. Other entries pick a set by sector kind and role, then its win, lose or
 * active sprite by result. A lost defended duel that is still open to revenge gets revengePossible
 * instead.
 */
using System;
using drataVio;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.types.Reports;
using UnityEngine;
using Sector = drataVio.models.Constants.Sector;

namespace prefabs.battleReports
{
	public class BattleResultSprites : MonoBehaviour
	{
		[Serializable]
		public sealed class ResultSprites
		{
			public Sprite active;

			public Sprite lose;

			public Sprite win;
		}

		public ResultSprites attack;

		public ResultSprites challenge;

		public ResultSprites defense;

		public ResultSprites group;

		public ResultSprites groupDef;

		public ResultSprites revenge;

		public ResultSprites revengeDef;

		public Sprite revengePossible;

		public Sprite GetSprite(GetBattles.AExtEntry entry)
		{
			if (entry is GetBattles.Entry)
			{
				return GetReportSprite((GetBattles.Entry) entry);
			}

			// Any entry that is not a GetBattles.Entry is cast to GetGroupWarBattles.Entry, so
			// another subtype throws InvalidCastException.
			return GetGroupWarSprite((GetGroupWarBattles.Entry) entry);
		}

		private Sprite GetReportSprite(GetBattles.Entry entry)
		{
			var playerIsAttacker = entry.role == BattleRole.attacker;

			switch (entry.result)
			{
				case BattleResult.win:
					return GetBattleResultSprites(entry, playerIsAttacker).win;
				case BattleResult.lose:
					// This uses the same revenge window as BattleReport.Init: no revengeID yet,
					// and the server time within revengeSeconds of dtEnd.
					var callToArmourBluePossible = entry.revengeID == 0 && entry.dtEnd.AddSeconds(Models.con.game.revengeSeconds) >= App.ServerNow;
					if (Sector.IsDuel(entry.sectorID) && !playerIsAttacker && callToArmourBluePossible)
					{
						return revengePossible;
					}

					return GetBattleResultSprites(entry, playerIsAttacker).lose;
				default:
					return GetBattleResultSprites(entry, playerIsAttacker).active;
			}
		}

		private Sprite GetGroupWarSprite(GetGroupWarBattles.Entry entry)
		{
			var state = entry.role == BattleRole.attacker ? group : groupDef;

			switch (entry.result)
			{
				case BattleResult.win:
					return state.win;
				case BattleResult.lose:
					return state.lose;
				default:
					return state.active;
			}
		}

		private ResultSprites GetBattleResultSprites(GetBattles.Entry entry, bool playerIsAttacker)
		{
			if (Sector.IsDuel(entry.sectorID))
			{
				return playerIsAttacker ? attack : defense;
			}

			if (Sector.IsRevenge(entry.sectorID))
			{
				return playerIsAttacker ? revenge : revengeDef;
			}

			if (Sector.IsChallenge(entry.sectorID))
			{
				return challenge;
			}

			// These sector kinds use the attack set whatever the player's role.
			if (Sector.IsTown(entry.sectorID)
			    || Sector.IsOutpost(entry.sectorID)
			    || Sector.IsTransport(entry.sectorID)
			    || Sector.IsHalloweenBoss(entry.sectorID)
			    || Sector.IsXmasBoss(entry.sectorID)
			    || Sector.IsEasterBoss(entry.sectorID))
			{
				return attack;
			}

			if (Sector.IsGroupWar(entry.sectorID))
			{
				return entry.role == BattleRole.attacker ? group : groupDef;
			}

			// An unknown sector is logged and falls back to the attack or defense set by role.
			Debug.LogError("GetStateSprite() failed - sectorID = " + entry.sectorID + ", playerIsAttacker = " + playerIsAttacker);
			return playerIsAttacker ? attack : defense;
		}
	}
}
