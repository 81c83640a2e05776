/*
 * Describes a battle target through read-only properties: sector, opponent profile, unit amounts
 * and positions by type, and skin.
 */
using Assets.scripts.models;
using drataVio.models.profiles;
using System.Collections.Generic;

namespace battle
{
    public sealed class BattleTargetModel
    {
        public BattleTargetModel(int sectorID, IProfile profile, Dictionary<string, int> units,
            Dictionary<string, int> positions, string skin)
        {
            // Regular targets carry 0 as original battle ID; only the revenge constructor copies
            // one from its source.
            originalBattleID = 0;
            this.sectorID = sectorID;
            this.profile = profile;
            // The dictionaries are kept by reference, so later changes made by the caller show
            // through.
            this.units = units;
            this.skin = skin;
            this.positions = positions;
        }

        public BattleTargetModel(Revenge revenge)
        {
            // Revenge targets always use sector 501.
            sectorID = 501;
            originalBattleID = revenge.battleID;
            profile = revenge.opponent;
            units = revenge.units;
            positions = revenge.positions;
            skin = revenge.skin;
        }

        public int sectorID { get; private set; }
        public IProfile profile { get; private set; }
        public Dictionary<string, int> units { get; private set; }
        public Dictionary<string, int> positions { get; private set; }
        public string skin { get; private set; }
        public int originalBattleID { get; private set; }
    }
}
