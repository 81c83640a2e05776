/*
 * Sends the Google Play fields under addDeviceWithGooglePlay and reuses that credential action's
 * Result, with no sign-up report.
 */
namespace drataVio.core.actions
{
    public sealed class AddDeviceWithGooglePlay : AbstractAction<AddCredentialsGooglePlay.Result>
    {
        public AddDeviceWithGooglePlay(string playerID, string serverAuthCode)
            : base("addDeviceWithGooglePlay")
        {
            AddField("playerID", playerID);
            AddField("serverAuthCode", serverAuthCode);
        }
    }
}
