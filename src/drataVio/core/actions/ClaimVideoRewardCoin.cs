/*
 * Claims the coin video reward; it sends no fields and expects the default result.
 */
namespace drataVio.core.actions
{
    public class ClaimVideoRewardCoin : AbstractUserAction<DefaultResult>
    {
        public ClaimVideoRewardCoin(ActionButton button) : base("claimVideoRewardCoin", button)
        {
        }
    }
}
