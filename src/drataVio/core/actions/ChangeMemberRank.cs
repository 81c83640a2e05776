/*
 * Sends changeMemberRank with a user id and the new rank number, unchecked.
 */
namespace drataVio.core.actions
{
    public sealed class ChangeMemberRank : AbstractUserAction<DefaultResult>
    {
        public ChangeMemberRank(ActionButton button, int userID, int newRank) : base("changeMemberRank", button)
        {
            AddField("userID", userID);
            AddField("newRank", newRank);
        }
    }
}
