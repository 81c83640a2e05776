/*
 * Builds the "getRankingHof" GET request for one page of a hall-of-fame ranking, and a result that
 * extends the plain ranking result.
 */
using System;
using drataVio.models.types;

namespace drataVio.core.actions
{
    public sealed class GetRankingHof : AbstractAction<GetRankingHof.Result>
    {
        public GetRankingHof(Ranking ranking, int offset, int yearMonthIndex) : base("getRankingHof", HttpMethod.Get, GetRanking.ADDITIONAL_MAPPINGS)
        {
            // The Ranking value is sent by its name, not its number.
            AddField("type", ranking.ToString());
            AddField("offset", offset);
            AddField("yearMonthIndex", yearMonthIndex);
        }

        public sealed class Result : GetRanking.Result
        {
            public GetRanking.IRankProfile[] leaders;
            public string[] yearMonth;
            public int yearMonthIndex;
            public DateTime? dtHofEnd;
        }
    }
}
