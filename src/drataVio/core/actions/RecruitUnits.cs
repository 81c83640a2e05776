/*
 * Sends "recruitUnits" with a unit class and count, from an action button.
 */
using drataVio.models;

namespace drataVio.core.actions
{
    public sealed class RecruitUnits : AbstractUserAction<DefaultResult>
    {
        public RecruitUnits(ActionButton button, UnitClass clazz, int num) : base("recruitUnits", button)
        {
            // The unit class goes out by its enum name.
            AddField("class", clazz.ToString());
            AddField("num", num);
        }
    }
}
