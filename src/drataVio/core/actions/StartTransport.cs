/*
 * Builds the "startTransport" action for a button, with the ware type as its only field.
 */
namespace drataVio.core.actions
{
    public sealed class StartTransport : AbstractUserAction<DefaultResult>
    {
        public StartTransport(ActionButton button, string wareType) : base("startTransport", button)
        {
            AddField("wareType", wareType);
        }
    }
}
