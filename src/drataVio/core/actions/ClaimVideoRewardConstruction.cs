/*
 * Claims the construction video reward for the town entry given by nextID, expecting only the
 * default result.
 */
namespace drataVio.core.actions
{
    public class ClaimVideoRewardConstruction : AbstractUserAction<DefaultResult>
    {
        public ClaimVideoRewardConstruction(ActionButton button, int nextID) : base("claimVideoRewardConstruction", button)
        {
            AddField("nextID", nextID);
        }
    }
}
