/*
 * Sends the field-less "markNewsRead" action; the reply has no data.
 */
namespace drataVio.core.actions
{
    public sealed class MarkNewsRead : AbstractAction<DefaultResult>
    {
        public MarkNewsRead() : base("markNewsRead")
        {
        }
    }
}
