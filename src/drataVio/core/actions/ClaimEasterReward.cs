/*
 * Claims the Easter reward named by a token, sent as tokenName, and expects only the default
 * result.
 */
namespace drataVio.core.actions
{
    public sealed class ClaimEasterReward : AbstractUserAction<DefaultResult>
    {
        public ClaimEasterReward(ActionButton button, string tokenName) : base("claimEasterReward", button)
        {
            AddField("tokenName", tokenName);
        }
    }
}
