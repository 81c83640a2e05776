/*
 * Claims the video reward for a PvP opponent and receives the same result as GetDuelOpponent, a
 * duel.
 */
using drataVio.models;

namespace drataVio.core.actions
{
    public class ClaimVideoRewardPvpOpponent : AbstractUserAction<GetDuelOpponent.Result>
    {
        public ClaimVideoRewardPvpOpponent(ActionButton button) : base("claimVideoRewardPvpOpponent", button)
        {
        }
    }
}
