/*
 * Collects a collection identified by a product ID string, sent as productID, and expects the
 * default result.
 */
using drataVio.models;

namespace drataVio.core.actions
{
    public sealed class CollectCollection : AbstractUserAction<DefaultResult>
    {
        public CollectCollection(ActionButton button, string productID): base("collectCollection", button)
        {
            AddField("productID", productID);
        }
    }
}
