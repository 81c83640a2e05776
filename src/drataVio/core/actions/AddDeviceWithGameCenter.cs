/*
 * Sends the same five fields as AddCredentialsGameCenter under addDeviceWithGameCenter and parses
 * its Result type. It reports no sign-up.
 */
namespace drataVio.core.actions
{
    public sealed class AddDeviceWithGameCenter : AbstractAction<AddCredentialsGameCenter.Result>
    {
        public AddDeviceWithGameCenter(string playerID, string publicKeyUrl, string signatureBase64, string saltBase64,
            string timestamp) : base("addDeviceWithGameCenter")
        {
            AddField("playerID", playerID);
            AddField("publicKeyUrl", publicKeyUrl);
            AddField("signatureBase64", signatureBase64);
            AddField("saltBase64", saltBase64);
            AddField("timestamp", timestamp);
        }
    }
}
