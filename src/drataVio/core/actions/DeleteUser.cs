/*
 * Deletes the user; it sends no fields and expects the default result.
 */
namespace drataVio.core.actions
{
    public class DeleteUser : AbstractUserAction<DefaultResult>
    {
        public DeleteUser(ActionButton button) : base("deleteUser", button)
        {
        }
    }
}
