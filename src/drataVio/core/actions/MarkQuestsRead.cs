/*
 * Sends the field-less "markQuestsRead" action; the reply has no data.
 */
namespace drataVio.core.actions
{
    public sealed class MarkQuestsRead : AbstractAction<DefaultResult>
    {
        public MarkQuestsRead() : base("markQuestsRead")
        {
        }
    }
}
