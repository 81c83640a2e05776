/*
 * Builds the "searchGroup" GET request for a term and offset, and declares a result of group
 * profiles extended with a score.
 */
using System;
using System.Collections.Generic;
using drataVio.models.profiles;

namespace drataVio.core.actions
{
    public sealed class SearchGroup : AbstractUserAction<SearchGroup.Result>
    {
        public SearchGroup(ActionButton button, string term, int offset) : base("searchGroup", button, HttpMethod.Get, ADDITIONAL_MAPPINGS)
        {
            AddField("term", term);
            AddField("offset", offset);
        }

        /// <summary>
        /// Pairs the name "groupScore" with GroupScoreProfile; the constructor hands this table to
        /// the base along with the request.
        /// </summary>
        private static readonly Dictionary<string, Type> ADDITIONAL_MAPPINGS = new Dictionary<string, Type>
        {
            { "groupScore", typeof(GroupScoreProfile) }
        };

        public sealed class GroupScoreProfile : GroupProfile
        {
            public int score;
        }

        public sealed class Result : AResult
        {
            public GroupScoreProfile[] groups;
            public int chunkSize;
        }
    }
}
