/*
 * Claims the Christmas reward named by a token, sent as tokenName, expecting the default result.
 */
namespace drataVio.core.actions
{
    public sealed class ClaimXmasReward : AbstractUserAction<DefaultResult>
    {
        public ClaimXmasReward(ActionButton button, string tokenName) : base("claimXmasReward", button)
        {
            AddField("tokenName", tokenName);
        }
    }
}
