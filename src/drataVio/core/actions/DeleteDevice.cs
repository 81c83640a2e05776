/*
 * Deletes a device listed by GetDevices, identified only by its token sent as deviceToken.
 */
namespace drataVio.core.actions
{
    public sealed class DeleteDevice : AbstractUserAction<DefaultResult>
    {
        public DeleteDevice(ActionButton button, GetDevices.UserDevice device) : base("deleteDevice", button)
        {
            AddField("deviceToken", device.token);
        }
    }
}
