/*
 * Sends a group application with the group id and message text, with the button disabled
 * meanwhile.
 */
namespace drataVio.core.actions
{
    public sealed class AddApplication : AbstractUserAction<DefaultResult>
    {
        public AddApplication(ActionButton button, int groupID, string message) : base("addApplication", button)
        {
            AddField("groupID", groupID);
            AddField("message", message);
        }
    }
}
