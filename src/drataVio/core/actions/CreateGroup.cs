/*
 * Creates a group from four strings (name, tag, profile text and image), each sent under a field
 * of the same name.
 */
using drataVio.models;

namespace drataVio.core.actions
{
    public sealed class CreateGroup : AbstractUserAction<DefaultResult>
    {
        public CreateGroup(ActionButton button, string name, string tag, string profileText, string image) : base("createGroup", button)
        {
            AddField("name", name);
            AddField("tag", tag);
            AddField("profileText", profileText);
            AddField("image", image);
        }
    }
}
