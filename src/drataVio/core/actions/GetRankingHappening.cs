/*
 * Fetches a page of the happening ranking from a given offset, using GetRanking's profile
 * mappings. The result extends GetRanking.Result with an array of leader user profiles.
 */
using drataVio.models;

namespace drataVio.core.actions
{
    public sealed class GetRankingHappening : AbstractAction<GetRankingHappening.Result>
    {
        public GetRankingHappening(int offset = 0) : base("getRankingHappening", HttpMethod.Get, GetRanking.ADDITIONAL_MAPPINGS)
        {
            AddField("offset", offset);
        }

        public sealed class Result : GetRanking.Result
        {
            public GetRanking.UserRankProfile[] leaders;
        }
    }
}
