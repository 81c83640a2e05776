/*
 * Sends addMember with a user id, with the button disabled meanwhile.
 */
namespace drataVio.core.actions
{
    public sealed class AddMember : AbstractUserAction<DefaultResult>
    {
        public AddMember(ActionButton button, int userID) : base("addMember", button)
        {
            AddField("userID", userID);
        }
    }
}
