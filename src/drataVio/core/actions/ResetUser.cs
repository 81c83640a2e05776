/*
 * Sends the field-less "resetUser" action from an action button.
 */
namespace drataVio.core.actions
{
    public sealed class ResetUser : AbstractUserAction<DefaultResult>
    {
        public ResetUser(ActionButton button) : base("resetUser", button)
        {
        }
    }
}
