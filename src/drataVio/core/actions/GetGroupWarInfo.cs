/*
 * Fetches by GET the details of one group war for the current group. It also answers questions
 * about the war: victory, no points scored, still running, and which member stood out.
 * Models.group is read both at construction and by IsVictory.
 */
using drataVio.models.profiles;
using System;
using System.Collections.Generic;
using System.Linq;
using drataVio.models;

namespace drataVio.core.actions
{
    public sealed class GetGroupWarInfo : AbstractAction<GetGroupWarInfo.Result>
    {
        public GetGroupWarInfo(int warID) : base("getGroupWarInfo", HttpMethod.Get)
        {
            AddField("warID", warID);
            // Models.group must already be set when this action is built.
            AddField("groupID", Models.group.groupID);
        }

        public class Result : AResult
        {
            public GroupWarInfo warInfo;
        }

        public class GroupWarInfo
        {
            public int warID;
            public DateTime dtStart;
            public DateTime? dtEnd;
            public int winner;
            public GroupProfile opponent;
            public int hofPoints;
            public int opponentHofPoints;
            public int points;
            public int opponentPoints;
            public GroupWarMemberStats[] members;
            public GroupWarMemberStats[] opponentMembers;

            /// <summary>
            /// Compares winner with the current Models.group.groupID, read at call time.
            /// </summary>
            public bool IsVictory() { return winner == Models.group.groupID; }

            /// <summary>
            /// Unlike GroupWarEntry.IsTrivial, this is true while the war is still active, as long
            /// as both sides have 0 points.
            /// </summary>
            public bool IsPointless()
            {
                return points == 0 && opponentPoints == 0;
            }

            public bool IsActive()
            {
                return !dtEnd.HasValue;
            }

            /// <summary>
            /// Concatenates own members first, then opponent members; neither array may be null.
            /// </summary>
            private IEnumerable<GroupWarMemberStats> allMembers { get { return members.Concat(opponentMembers); } }

            /// <summary>
            /// Fills a null group on the profile in place. If the userID is among own members it
            /// uses Models.group, otherwise the opponent.
            /// </summary>
            private GroupWarMemberStats MaybeFixupGroup(GroupWarMemberStats ms)
            {
                if (ms.profile.group == null)
                {
                    ms.profile.group = members.Any(v => v.profile.userID == ms.profile.userID) ? Models.group : (IGroupProfile)opponent;
                }

                return ms;
            }


            /// <summary>
            /// Ranks by points, then kills, then ascending userID; with 10 points each, 5 kills
            /// beats 3. First() throws if both arrays are empty.
            /// </summary>
            public GroupWarMemberStats GetMVP()
            {
                return MaybeFixupGroup(allMembers.OrderByDescending(x => x.points).ThenByDescending(x => x.killed).ThenBy(x => x.profile.userID).First());
            }

            /// <summary>
            /// Same as GetMVP but sorts on kills first and points second.
            /// </summary>
            public GroupWarMemberStats GetMostDangerous()
            {
                return MaybeFixupGroup(allMembers.OrderByDescending(x => x.killed).ThenByDescending(x => x.points).ThenBy(x => x.profile.userID).First());
            }

            /// <summary>
            /// Sorts on ops first, then points, then ascending userID.
            /// </summary>
            public GroupWarMemberStats GetMostActive()
            {
                return MaybeFixupGroup(allMembers.OrderByDescending(x => x.ops).ThenByDescending(x => x.points).ThenBy(x => x.profile.userID).First());
            }
        }

        public class GroupWarMemberStats
        {
            public UserProfile profile;
            public int points;
            public int killed;
            public int lost;
            public int ops;
        }
    }
}
