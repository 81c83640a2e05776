/*
 * Sends a pin as addDeviceWithPin while the button is disabled.
 */
namespace drataVio.core.actions
{
    public class AddDeviceWithPin : AbstractUserAction<DefaultResult>
    {
        public AddDeviceWithPin(ActionButton button, string pin) : base("addDeviceWithPin", button)
        {
            AddField("pin", pin);
        }
    }
}
