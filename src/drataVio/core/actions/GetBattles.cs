/*
 * Fetches by GET the current user's battle list. The entry classes AEntry and AExtEntry declared
 * here are also the bases for GetPossibleRevenges and GetGroupWarBattles.
 */
using System;
using drataVio.models;
using static drataVio.models.Constants;
using drataVio.models.profiles;
using drataVio.models.types;
using drataVio.models.types.Reports;

namespace drataVio.core.actions
{
    public sealed class GetBattles : AbstractAction<GetBattles.Result>
    {
        public GetBattles() : base("getBattles", HttpMethod.Get)
        {
            // The userID is read from Models.user when the action is constructed.
            AddField("userID", Models.user.userID);
        }

        /// <summary>
        /// These fields are shared by every battle entry: the opponent, loot, the double-loot flag
        /// and rank points.
        /// </summary>
        public abstract class AEntry
        {
            public int battleID;
            public IProfile opponent;
            public Ware loot;
            public bool lootDoubled;
            public int rankPoints;
        }

        /// <summary>
        /// Adds the sector, the user's role, the outcome and the end time; GetGroupWarBattles uses
        /// this class as is.
        /// </summary>
        public abstract class AExtEntry : AEntry
        {
            public int sectorID;
            public BattleRole role;
            public BattleResult result;
            public DateTime dtEnd;
        }

        public sealed class Entry : AExtEntry
        {
            public int revengeID;
        }

        public sealed class Result : AResult
        {
            public Entry[] battles;
        }
    }
}
