/*
 * Sends the field-less "removeCredentialsFacebook" action from an action button; no result data.
 */
namespace drataVio.core.actions
{
    public sealed class RemoveCredentialsFacebook : AbstractUserAction<DefaultResult>
    {
        public RemoveCredentialsFacebook(ActionButton button) : base("removeCredentialsFacebook", button)
        {
        }
    }
}
