/*
 * Sends "modifyUser" with one field name and its new string value, from a button.
 */
namespace drataVio.core.actions
{
    public sealed class ModifyUser : AbstractUserAction<DefaultResult>
    {
        public ModifyUser(ActionButton button, string field, string value) : base("modifyUser", button)
        {
            AddField("field", field);
            AddField("value", value);
        }
    }
}
