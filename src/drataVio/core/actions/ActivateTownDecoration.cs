/*
 * Sends activateTownDecoration for an id. If the id is not a key of Models.con.townDecorations, it
 * throws ArgumentException instead.
 */
using System;
using drataVio.models;

namespace drataVio.core.actions
{
    public sealed class ActivateTownDecoration : AbstractUserAction<DefaultResult>
    {
        public ActivateTownDecoration(ActionButton button, int id) : base("activateTownDecoration", button)
        {
            if (!Models.con.townDecorations.ContainsKey(id)) throw new ArgumentException("id = " + id);
            AddField("id", id);
        }
    }
}
