/*
 * Sends a GET request carrying a playerID to check a play-platform connection. The nested Result
 * describes a reply with an account status, achievements and long-valued rankings keyed by string.
 */
namespace drataVio.core.actions
{
    public sealed class CheckGooglePlayConnection : AbstractAction<AddCredentialsGooglePlay.Result>
    {
        public CheckGooglePlayConnection(string playerID) : base("checkGooglePlayConnection", HttpMethod.Get)
        {
            AddField("playerID", playerID);
        }

        public sealed class Result : AResult
        {
            public string accountStatus;
            public PlayPlatformHelper.PlayPlatformAchievement[] achievements;
            public System.Collections.Generic.Dictionary<string, long> rankings;
        }
    }
}
