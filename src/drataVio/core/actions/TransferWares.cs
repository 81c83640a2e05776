/*
 * Builds the "transferWares" action, without a button, with the ware type as its field.
 */
namespace drataVio.core.actions
{
    public sealed class TransferWares : AbstractAction<DefaultResult>
    {
        public TransferWares(string type) : base("transferWares")
        {
            AddField("type", type);
        }
    }
}
