/*
 * Claims the daily reward and sends no fields beyond the action name. The reply's reward gives a
 * clazz, a type and an integer amount.
 */
namespace drataVio.core.actions
{
    public class ClaimDailyReward : AbstractUserAction<ClaimDailyReward.Result>
    {
        public ClaimDailyReward(ActionButton button) : base("claimDailyReward", button)
        {
        }

        public sealed class DailyReward
        {
            public string clazz;
            public string type;
            public int amount;
        }

        public sealed class Result : AResult
        {
            public DailyReward reward;
        }
    }
}
