/*
 * Fetches by GET the challenge rankings: the range around the user and the top players. It passes
 * a one-entry type table to the base constructor.
 */
using System;
using System.Collections.Generic;
using drataVio.models;
using drataVio.models.profiles;

namespace drataVio.core.actions
{
    public sealed class GetChallengeOverview : AbstractAction<GetChallengeOverview.Result>
    {
        public GetChallengeOverview() : base("getChallengeOverview", HttpMethod.Get, ADDITIONAL_MAPPINGS)
        {
        }

        /// <summary>
        /// The table pairs the key userChallengeRank with ChallengeRankProfile. Static initializers
        /// run before any instance is built, so declaring it after the constructor is fine.
        /// </summary>
        private static readonly Dictionary<string, Type> ADDITIONAL_MAPPINGS = new Dictionary<string, Type>
        {
            { "userChallengeRank", typeof(ChallengeRankProfile) }
        };

        public sealed class ChallengeRankProfile : UserProfile
        {
            public int position;
            public int score;
            public int challengeRank;
        }

        public sealed class Result : AResult
        {
            public ChallengeRankProfile[] myRangeRanking;
            public ChallengeRankProfile[] topPlayersRanking;
        }
    }
}
