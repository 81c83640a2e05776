/*
 * Holds the data of one revenge fight: battle ID, opponent, unit and position counts, wares and
 * skin. Its live battle is looked up in Models.map.activeBattles under the fixed key 501, not
 * under battleID, and is null when that key is absent.
 */
using drataVio.models;
using drataVio.models.profiles;
using drataVio.models.types;
using System.Collections.Generic;

namespace Assets.scripts.models {
    public sealed class Revenge {
        public int battleID;
        public IUserProfileable opponent;
        public Dictionary<string, int> units;
        public Dictionary<string, int> positions;
        public Ware wares;
        public string skin;

        public Revenge() {

        }

        public bool IsBattleActive() {
            return Models.map.activeBattles.ContainsKey(501);
        }
        public Map.ActiveBattle GetActiveBattle()
        {
            if(!IsBattleActive()) {
                return null;
            }
            return Models.map.activeBattles[501];
        }
    }
}
