/*
 * Sends cancelApplication with a group id while the button is disabled.
 */
namespace drataVio.core.actions
{
    public sealed class CancelApplication : AbstractUserAction<DefaultResult>
    {
        public CancelApplication(ActionButton button, int groupID) : base("cancelApplication", button)
        {
            AddField("groupID", groupID);
        }
    }
}
