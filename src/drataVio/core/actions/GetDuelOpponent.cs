/*
 * Asks by GET for a duel opponent. The result's single field, duel, is reused by
 * ClaimVideoRewardPvpOpponent.
 */
using drataVio.models;

namespace drataVio.core.actions
{
    public sealed class GetDuelOpponent : AbstractUserAction<GetDuelOpponent.Result>
    {
        public GetDuelOpponent(ActionButton button) : base("getDuelOpponent", button, HttpMethod.Get)
        {
        }

        public sealed class Result : AResult
        {
            public Duel duel;
        }
    }
}
