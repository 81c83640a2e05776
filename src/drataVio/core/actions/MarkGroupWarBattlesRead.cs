/*
 * Sends the field-less "markGroupWarBattlesRead" action; the reply has no data.
 */
namespace drataVio.core.actions
{
    public sealed class MarkGroupWarBattlesRead : AbstractAction<DefaultResult>
    {
        public MarkGroupWarBattlesRead() : base("markGroupWarBattlesRead")
        {
        }
    }
}
