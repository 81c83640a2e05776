/*
 * Builds the "transferAllWares" action, which has no fields and no button.
 */
namespace drataVio.core.actions
{
    public sealed class TransferAllWares : AbstractAction<DefaultResult>
    {
        public TransferAllWares() : base("transferAllWares")
        {
        }
    }
}
