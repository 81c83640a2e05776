/*
 * Sends the field-less "markBattlesRead" action; the reply has no data.
 */
namespace drataVio.core.actions
{
    public sealed class MarkBattlesRead : AbstractAction<DefaultResult>
    {
        public MarkBattlesRead() : base("markBattlesRead")
        {
        }
    }
}
