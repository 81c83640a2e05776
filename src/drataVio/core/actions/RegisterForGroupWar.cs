/*
 * Sends the field-less "registerForGroupWar" action from an action button.
 */
namespace drataVio.core.actions
{
    public sealed class RegisterForGroupWar : AbstractUserAction<DefaultResult>
    {
        public RegisterForGroupWar(ActionButton button) : base("registerForGroupWar", button)
        {
        }
    }
}
