/*
 * Builds the "setDevicePush" action, without a button, with the push provider and its registration
 * id.
 */
namespace drataVio.core.actions
{
    public sealed class SetDevicePush : AbstractAction<DefaultResult>
    {
        public SetDevicePush(string provider, string registrationId) : base("setDevicePush")
        {
            AddField("provider", provider);
            AddField("registrationId", registrationId);
        }
    }
}
