/*
 * Sends "rejectApplication" for one user ID, from an action button.
 */
namespace drataVio.core.actions
{
    public sealed class RejectApplication : AbstractUserAction<DefaultResult>
    {
        public RejectApplication(ActionButton button, int userID) : base("rejectApplication", button)
        {
            AddField("userID", userID);
        }
    }
}
