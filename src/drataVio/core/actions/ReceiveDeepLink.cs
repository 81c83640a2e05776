/*
 * Sends a received deep-link URL to the server as "receiveDeepLink".
 */
namespace drataVio.core.actions
{
    public sealed class ReceiveDeepLink : AbstractAction<DefaultResult>
    {
        public ReceiveDeepLink(string url) : base("receiveDeepLink")
        {
            AddField("url", url);
        }
    }
}
