/*
 * Sends the store referrer string to "receiveStoreReferrer", with flags for first install and for
 * experimental.
 */
namespace drataVio.core.actions
{
    public sealed class ReceiveStoreReferrer : AbstractAction<DefaultResult>
    {
        public ReceiveStoreReferrer(string referrer, bool firstInstall, bool experimental) : base("receiveStoreReferrer")
        {
            AddField("referrer", referrer);
            AddField("firstInstall", firstInstall);
            AddField("experimental", experimental);
        }
    }
}
