/*
 * Sends "modifyUserSystem" with a name and value, without any action button.
 */
namespace drataVio.core.actions
{
    public sealed class ModifyUserSystem : AbstractAction<DefaultResult>
    {
        public ModifyUserSystem(string name, string value) : base("modifyUserSystem")
        {
            AddField("name", name);
            AddField("value", value);
        }
    }
}
