/*
 * Consumes one inventory item, identified by its class and type, with optional extra arguments.
 * The result returns the item, the change in its charges and the received amounts keyed by string.
 */
using System.Collections.Generic;
using drataVio.models.types;

namespace drataVio.core.actions
{
    public sealed class ConsumeInventoryItem : AbstractUserAction<ConsumeInventoryItem.Result>
    {
        public ConsumeInventoryItem(ActionButton button, Inventory.Item item, string args = "") : base("consumeInventoryItem", button)
        {
            // The class goes out as its ToString() text. Because args defaults to an empty string,
            // consumeArgs is added on every call.
            AddField("itemClass", item.clazz.ToString());
            AddField("itemType", item.type);
            AddField("consumeArgs", args);
        }

        public sealed class Result : AResult
        {
            public Inventory.Item item;
            public int deltaCharges;
            public Dictionary<string, int> received;
        }
    }
}
