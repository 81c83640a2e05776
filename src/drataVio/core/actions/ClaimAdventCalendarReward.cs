/*
 * Claims the reward behind one advent calendar door, given by number. The reply nests an
 * AdventCalenderReward giving the reward's clazz, type and amount.
 */
namespace drataVio.core.actions
{
    public sealed class ClaimAdventCalendarReward : AbstractUserAction<ClaimAdventCalendarReward.Result>
    {
        public ClaimAdventCalendarReward(ActionButton button, int door) : base("claimAdventCalendarReward", button)
        {
            AddField("door", door);
        }

        public sealed class AdventCalenderReward
        {
            public string clazz;
            public string type;
            /// <summary>
            /// Here amount is a float, while the daily reward in ClaimDailyReward uses an int.
            /// </summary>
            public float amount;
        }

        public sealed class Result : AResult
        {
            public AdventCalenderReward reward;
        }
    }
}
