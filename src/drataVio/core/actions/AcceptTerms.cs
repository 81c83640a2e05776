/*
 * Sends the field-less acceptTerms request and expects a default result.
 */
namespace drataVio.core.actions
{
    public sealed class AcceptTerms : AbstractAction<DefaultResult>
    {
        public AcceptTerms() : base("acceptTerms")
        {
        }
    }
}
