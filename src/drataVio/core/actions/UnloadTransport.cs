/*
 * Builds the "unloadTransport" action, without a button, with the ware type as its only field.
 */
namespace drataVio.core.actions
{
    public sealed class UnloadTransport : AbstractAction<DefaultResult>
    {
        public UnloadTransport(string wareType) : base("unloadTransport")
        {
            AddField("wareType", wareType);
        }
    }
}
