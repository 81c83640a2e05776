/*
 * Sends "modifyGroup" naming one field and its new value as strings, from a button.
 */
namespace drataVio.core.actions
{
    public sealed class ModifyGroup : AbstractUserAction<DefaultResult>
    {
        public ModifyGroup(ActionButton button, string field, string value) : base("modifyGroup", button)
        {
            AddField("field", field);
            AddField("value", value);
        }
    }
}
