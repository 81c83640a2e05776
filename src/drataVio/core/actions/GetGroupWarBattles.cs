/*
 * Fetches by GET the group war battles for the current user, whose userID is read at construction.
 */
using drataVio.models.types;
using drataVio.models;
using drataVio.models.types.Reports;

namespace drataVio.core.actions
{
    public sealed class GetGroupWarBattles : AbstractAction<GetGroupWarBattles.Result>
    {
        public GetGroupWarBattles() : base("getGroupWarBattles", HttpMethod.Get)
        {
            AddField("userID", Models.user.userID);
        }

        /// <summary>
        /// Adds nothing to GetBattles.AExtEntry, so its entries have no revengeID.
        /// </summary>
        public sealed class Entry : GetBattles.AExtEntry
        {
        }

        public sealed class Result : AResult
        {
            public Entry[] battles;
        }
    }
}
