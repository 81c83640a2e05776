/*
 * Sends "renameDevice" with a new name; the device is identified by its token, not its name.
 */
namespace drataVio.core.actions
{
    public sealed class RenameDevice : AbstractUserAction<DefaultResult>
    {
        public RenameDevice(ActionButton button, GetDevices.UserDevice device, string name) : base("renameDevice", button)
        {
            AddField("deviceToken", device.token);
            AddField("name", name);
        }
    }
}
