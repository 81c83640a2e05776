/*
 * Builds the "sendDevicePin" action for a button, with the username or email as its only field.
 */
namespace drataVio.core.actions
{
    public sealed class SendDevicePin : AbstractUserAction<DefaultResult>
    {
        public SendDevicePin(ActionButton button, string usernameOrEmail) : base("sendDevicePin", button)
        {
            AddField("usernameOrEmail", usernameOrEmail);
        }
    }
}
