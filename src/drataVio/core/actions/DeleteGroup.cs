/*
 * Deletes the group; it sends no fields and expects the default result.
 */
namespace drataVio.core.actions
{
    public sealed class DeleteGroup : AbstractUserAction<DefaultResult>
    {
        public DeleteGroup(ActionButton button) : base("deleteGroup", button)
        {
        }
    }
}
