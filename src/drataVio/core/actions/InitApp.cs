/*
 * Sends the "initApp" action carrying a socket ID and an access token, expecting no result data.
 */
namespace drataVio.core.actions
{
    public sealed class InitApp : AbstractAction<DefaultResult>
    {
        public InitApp(string socketID, string accessToken) : base("initApp")
        {
            AddField("socketID", socketID);
            AddField("accessToken", accessToken);
        }
    }
}
