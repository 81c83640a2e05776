using System.Collections.Generic;
using drataVio.models.types;
using drataVio.models.profiles;

namespace drataVio.models
{
	public sealed class Duel
	{
		public IUserProfileable opponent;
		public Dictionary<string, int> units; // units send to attack opponent
		public Dictionary<string, int> positions; // user to positions in attack
		public Ware wares; // wares sent to attack opponent
		public string skin;

        /// <summary>
        /// Keyed by the fixed duel sector id.
        /// </summary>
        public bool IsBattleActive() { return Models.map.activeBattles.ContainsKey(Constants.Sector.DUEL_SECTOR_ID); }
        /// <summary>
        /// Null when no duel battle exists or the stored entry is not an ActiveBattle.
        /// </summary>
        public Map.ActiveBattle GetActiveBattle() { return IsBattleActive() ? Models.map.activeBattles[Constants.Sector.DUEL_SECTOR_ID] as Map.ActiveBattle : null; }
	}
}
