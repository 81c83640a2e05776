/*
 * Claims the Halloween reward named by a token, sent as tokenName, and expects only the default
 * result.
 */
namespace drataVio.core.actions
{
    public sealed class ClaimHalloweenReward : AbstractUserAction<DefaultResult>
    {
        public ClaimHalloweenReward(ActionButton button, string tokenName) : base("claimHalloweenReward", button)
        {
            AddField("tokenName", tokenName);
        }
    }
}
