/*
 * Sends "removeMember" for one user ID from an action button; no result data.
 */
namespace drataVio.core.actions
{
    public sealed class RemoveMember : AbstractUserAction<DefaultResult>
    {
        public RemoveMember(ActionButton button, int userID) : base("removeMember", button)
        {
            AddField("userID", userID);
        }
    }
}
