/*
 * Claims the video reward that finishes a transport, identified only by its ware type sent as
 * wareType.
 */
namespace drataVio.core.actions
{
    public class ClaimVideoRewardFinishTransport : AbstractUserAction<DefaultResult>
    {
        public ClaimVideoRewardFinishTransport(ActionButton button, string wareType) : base("claimVideoRewardFinishTransport", button)
        {
            AddField("wareType", wareType);
        }
    }
}
