/*
 * Fetches by GET the full record of one battle given by battleID. The result holds both profiles,
 * the winner, the start and end times, and a Battle with each side's team and the list of turns.
 * Every Is… method classifies the battle only by passing its sectorID to the matching
 * Constants.Sector test.
 */
using System;
using System.Collections.Generic;
using drataVio.models.profiles;
using drataVio.models.types;
using Constants = drataVio.models.Constants;

namespace drataVio.core.actions
{
    public sealed class GetBattleInfo : AbstractAction<GetBattleInfo.Result>
    {
        public GetBattleInfo(int battleID) : base("getBattleInfo", HttpMethod.Get)
        {
            AddField("battleID", battleID);
        }

        /// <summary>
        /// One side of a battle: unit counts at start and end keyed by string, boosters, positions,
        /// skin, medEvac, loot and rank points.
        /// </summary>
        public sealed class BattleTeam
        {
            public Dictionary<string, int> startUnits;
            public Dictionary<string, int> endUnits;
            public string[] boosters;
            public Dictionary<string, int> positions;
            public string skin;
            public int medEvac;
            public Ware loot;
            public int rankPoints;
        }

        /// <summary>
        /// Each turn holds two jagged int arrays, a and d, whose layout this code does not read.
        /// </summary>
        public sealed class TurnStruct
        {
            public int[][] a;
            public int[][] d;
        }

        public sealed class Battle
        {
            /// <summary>
            /// The Battle nests one BattleTeam per role, while Result carries the matching profiles
            /// separately.
            /// </summary>
            public BattleTeam attacker;
            public BattleTeam defender;
            public TurnStruct[] turns;
        }

        public sealed class Result : AResult
        {
            public int battleID;
            public int sectorID;
            public string winner;
            public int revengeID;
            public IProfile attacker;
            public IProfile defender;
            public Battle battle;
            public DateTime dtStart;
            public DateTime dtEnd;
            public bool lootDoubled;

            /// <summary>
            /// Each predicate depends on sectorID alone, so a wrong or missing sectorID
            /// misclassifies the battle in all ten checks.
            /// </summary>
            public bool IsChallenge()
            {
                return Constants.Sector.IsChallenge(sectorID);
            }
            public bool IsGroupWar()
            {
                return Constants.Sector.IsGroupWar(sectorID);
            }            
            public bool IsRevenge()
            {
                return Constants.Sector.IsRevenge(sectorID);
            }            
            public bool IsDuel()
            {
                return Constants.Sector.IsDuel(sectorID);
            }            
            public bool IsTown()
            {
                return Constants.Sector.IsTown(sectorID);
            }            
            public bool IsTransport()
            {
                return Constants.Sector.IsTransport(sectorID);
            }            
            public bool IsOutpost()
            {
                return Constants.Sector.IsOutpost(sectorID);
            }
            public bool IsHalloweenBoss()
            {
                return Constants.Sector.IsHalloweenBoss(sectorID);
            }
            public bool IsXmasBoss()
            {
                return Constants.Sector.IsXmasBoss(sectorID);
            }            
            public bool IsEasterBoss()
            {
                return Constants.Sector.IsEasterBoss(sectorID);
            }            
        }
    }
}
