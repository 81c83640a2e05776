/*
 * Sends activateSkinItem for a skin type. If the type is not a key of Models.con.skinItems, it
 * throws ArgumentException before any request exists.
 */
using System;
using drataVio.models;

namespace drataVio.core.actions
{
    public sealed class ActivateSkinItem : AbstractUserAction<DefaultResult>
    {
        public ActivateSkinItem(ActionButton button, string type) : base("activateSkinItem", button)
        {
            if (!Models.con.skinItems.ContainsKey(type)) throw new ArgumentException("type = " + type);
            AddField("type", type);
        }
    }
}
