/*
 * Sends a Facebook token as addDeviceWithFacebook, with a default result.
 */
namespace drataVio.core.actions
{
    public sealed class AddDeviceWithFacebook : AbstractAction<DefaultResult>
    {
        public AddDeviceWithFacebook(string facebookToken) : base("addDeviceWithFacebook")
        {
            AddField("facebookToken", facebookToken);
        }
    }
}
