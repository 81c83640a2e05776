/*
 * Sends a Google Play player id and server auth code as addCredentialsGooglePlay. On success it
 * reports a "googlePlay" sign-up, but only when the account status is "connected".
 */
using System.Collections.Generic;

namespace drataVio.core.actions
{
    public sealed class AddCredentialsGooglePlay : AbstractAction<AddCredentialsGooglePlay.Result>
    {
        public AddCredentialsGooglePlay(string playerID, string serverAuthCode)
            : base("addCredentialsGooglePlay")
        {
            AddField("playerID", playerID);
            AddField("serverAuthCode", serverAuthCode);
        }

        protected override void OnSuccess(Result result)
        {
            if (result.accountStatus == "connected") FirebaseHelper.FireSignUp("googlePlay");
        }

        /// <summary>
        /// Shared with AddDeviceWithGooglePlay. It carries the status, achievement records and a
        /// rankings map.
        /// </summary>
        public sealed class Result : AResult
        {
            public string accountStatus;
            public PlayPlatformHelper.PlayPlatformAchievement[] achievements;
            public Dictionary<string, long> rankings;
        }
    }
}
