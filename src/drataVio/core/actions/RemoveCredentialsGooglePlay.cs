/*
 * Sends the field-less "removeCredentialsGooglePlay" action from an action button; no result data.
 */
namespace drataVio.core.actions
{
    public sealed class RemoveCredentialsGooglePlay : AbstractUserAction<DefaultResult>
    {
        public RemoveCredentialsGooglePlay(ActionButton button) : base("removeCredentialsGooglePlay", button)
        {
        }
    }
}
