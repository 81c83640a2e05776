/*
 * Builds the "unregisterFromGroupWar" action for a button, with no fields.
 */
namespace drataVio.core.actions
{
    public sealed class UnregisterFromGroupWar : AbstractUserAction<DefaultResult>
    {
        public UnregisterFromGroupWar(ActionButton button) : base("unregisterFromGroupWar", button)
        {
        }
    }
}
