/*
 * Sends the field-less "logoutUser" action from an action button; no result data.
 */
namespace drataVio.core.actions
{
    public sealed class LogoutUser : AbstractUserAction<DefaultResult>
    {
        public LogoutUser(ActionButton button) : base("logoutUser", button)
        {
        }
    }
}
