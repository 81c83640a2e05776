/*
 * Sends the field-less "leaveGroup" action from an action button; no result data.
 */
namespace drataVio.core.actions
{
    public sealed class LeaveGroup : AbstractUserAction<DefaultResult>
    {
        public LeaveGroup(ActionButton button) : base("leaveGroup", button)
        {
        }
    }
}
