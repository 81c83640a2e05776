/*
 * Fetches one ranking page by type and offset. Each entry is either a user or a group profile. A
 * visitor pair, IRankProfile and IRankProfileView, lets callers handle either kind without
 * casting, and GetRankingHelpers uses it to tell whether an entry is the current user or group.
 */
using System;
using System.Collections.Generic;
using drataVio.models;
using drataVio.models.profiles;
using drataVio.models.types;

namespace drataVio.core.actions
{
    public sealed class GetRanking : AbstractAction<GetRanking.Result>
    {
        public GetRanking(drataVio.models.types.Ranking type, int offset) : base("getRanking", HttpMethod.Get, ADDITIONAL_MAPPINGS)
        {
            // The enum is sent as its name text.
            AddField("type", type.ToString());
            AddField("offset", offset);
        }

        /// <summary>
        /// Public so GetRankingHappening can pass the same userRank and groupRank mappings to its
        /// base constructor.
        /// </summary>
        public static readonly Dictionary<string, Type> ADDITIONAL_MAPPINGS = new Dictionary<string, Type>
        {
            { "userRank", typeof(UserRankProfile) },
            { "groupRank", typeof(GroupRankProfile) }
        };

        public sealed class UserRankProfile : UserProfile, IRankProfile
        {
            public int position;
            public int score;

            /// <summary>
            /// Double dispatch: calls the Visit overload for UserRankProfile.
            /// </summary>
            public void Accept(IRankProfileView view)
            {
                view.Visit(this);
            }
        }
        public sealed class GroupRankProfile : GroupProfile, IRankProfile
        {
            public int position;
            public int score;

            /// <summary>
            /// Calls the Visit overload for GroupRankProfile.
            /// </summary>
            public void Accept(IRankProfileView view)
            {
                view.Visit(this);
            }
        }

        public class Result : AResult
        {
            public string type;
            public int chunkSize;
            public IRankProfile[] ranking;
            public IRankProfile[] range;
        }

        public interface IRankProfile
        {
            void Accept(IRankProfileView view);
        }

        public interface IRankProfileView
        {
            void Visit(UserRankProfile profile);
            void Visit(GroupRankProfile profile);
        }
    }

    public static class GetRankingHelpers
    {
        /// <summary>
        /// A single selector instance is shared by every call, and its result field is overwritten
        /// on each use.
        /// </summary>
        private static readonly MyUserOrGroupSelector myUserOrGroupSelector = new MyUserOrGroupSelector();

        public static bool IsMyUserOrGroup(this GetRanking.IRankProfile profile)
        {
            return myUserOrGroupSelector.Select(profile);
        }

        private class MyUserOrGroupSelector : GetRanking.IRankProfileView
        {
            private bool result;

            /// <summary>
            /// Accept routes to one Visit, which sets result; result is read right after. For a
            /// user entry it returns IsMyUser(), for a group entry IsMyGroup().
            /// </summary>
            public bool Select(GetRanking.IRankProfile profile)
            {
                profile.Accept(this);
                return result;
            }

            public void Visit(GetRanking.UserRankProfile profile)
            {
                result = profile.IsMyUser();
            }

            public void Visit(GetRanking.GroupRankProfile profile)
            {
                result = profile.IsMyGroup();
            }
        }
    }
}
