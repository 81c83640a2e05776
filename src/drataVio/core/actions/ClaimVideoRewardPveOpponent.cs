/*
 * Claims the video reward for a new PvE opponent in the sector given by sectorID.
 */
namespace drataVio.core.actions
{
    public class ClaimVideoRewardPveOpponent : AbstractUserAction<DefaultResult>
    {
        public ClaimVideoRewardPveOpponent(ActionButton button, int sectorID) : base("claimVideoRewardPveOpponent", button)
        {
            AddField("sectorID", sectorID);
        }
    }
}
