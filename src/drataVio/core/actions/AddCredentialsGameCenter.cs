/*
 * Sends five Game Center values as addCredentialsGameCenter. On success it reports a "gameCenter"
 * sign-up, but only when the account status is "connected".
 */
using System.Collections.Generic;

namespace drataVio.core.actions
{
    public sealed class AddCredentialsGameCenter : AbstractAction<AddCredentialsGameCenter.Result>
    {
        /// <summary>
        /// The values are passed on as given, with no checks on the client.
        /// </summary>
        public AddCredentialsGameCenter(string playerID, string publicKeyUrl, string signatureBase64,
            string saltBase64, string timestamp) : base("addCredentialsGameCenter")
        {
            AddField("playerID", playerID);
            AddField("publicKeyUrl", publicKeyUrl);
            AddField("signatureBase64", signatureBase64);
            AddField("saltBase64", saltBase64);
            AddField("timestamp", timestamp);
        }

        protected override void OnSuccess(Result result)
        {
            if (result.accountStatus == "connected") FirebaseHelper.FireSignUp("gameCenter");
        }

        /// <summary>
        /// Also used as the result type of AddDeviceWithGameCenter. Besides the status, it carries
        /// achievement records and a name-to-number rankings map.
        /// </summary>
        public sealed class Result : AResult
        {
            public string accountStatus;
            public PlayPlatformHelper.PlayPlatformAchievement[] achievements;
            public Dictionary<string, long> rankings;
        }
    }
}
