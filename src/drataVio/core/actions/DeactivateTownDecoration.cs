/*
 * Deactivates one town decoration by its id, but only if that id is present in
 * Models.con.townDecorations.
 */
using System;
using drataVio.models;

namespace drataVio.core.actions
{
    public sealed class DeactivateTownDecoration : AbstractUserAction<DefaultResult>
    {
        public DeactivateTownDecoration(ActionButton button, int id) : base("deactivateTownDecoration", button)
        {
            // The check runs before any field is added, so an unknown id fails at construction
            // with an ArgumentException such as "id = 7".
            if (!Models.con.townDecorations.ContainsKey(id))
            {
                throw new ArgumentException("id = " + id);
            }

            AddField("id", id);
        }
    }
}
