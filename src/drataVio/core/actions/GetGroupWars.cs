/*
 * Lists the current group's wars by GET. Each entry can tell whether it was a victory, whether it
 * ended with no points, and whether it is still active.
 */
using drataVio.models;
using drataVio.models.profiles;
using System;

namespace drataVio.core.actions
{
    public sealed class GetGroupWars : AbstractAction<GetGroupWars.Result>
    {

        public GetGroupWars() : base("getGroupWars", HttpMethod.Get)
        {
            // Models.group must be set before construction.
            AddField("groupID", Models.group.groupID);
        }

        public class Result : AResult
        {
            public GroupWarEntry[] groupWars;
        }

        public class GroupWarEntry
        {
            public int warID;
            public DateTime dtStart;
            public DateTime? dtEnd;
            public int winner;
            public GroupProfile opponent;
            public int points;
            public int opponentPoints;

            public bool IsVictory() { return winner == Models.group.groupID; }

            /// <summary>
            /// Requires a finished war, dtEnd set, with both sides at 0 points; an active war is
            /// never trivial.
            /// </summary>
            public bool IsTrivial()
            {
                return dtEnd.HasValue && points == 0 && opponentPoints == 0;
            }

            public bool IsActive()
            {
                return !dtEnd.HasValue;
            }
        }
    }
}
