/*
 * Sends buyTrainingReset with a reset type. After success, it reports an amount of "money" worked
 * out from the current money-per-hour rate.
 */
using Math = System.Math;

namespace drataVio.core.actions
{
    public sealed class BuyTrainingReset : AbstractUserAction<DefaultResult>
    {
        private readonly string _resetType;

        public BuyTrainingReset(ActionButton button, string resetType) : base("buyTrainingReset", button)
        {
            _resetType = resetType;
            AddField("type", _resetType);
        }

        protected override void OnSuccess(DefaultResult result)
        {
            // "all" uses a multiplier of 10; any other type uses 4.
            var reset = _resetType == "all" ? 10 : 4;
            var units = BuyAndStart.GetMoneyPerHour();
            // The result is rounded down. At 125.5 per hour, "all" gives 1255 and any other type
            // gives 502.
            var goldSpend = (int) Math.Floor(units * reset);
            FirebaseHelper.FireSpendVirtualCurrency("money", goldSpend, "trainingReset", _resetType);
            FacebookHelper.FireSpendVirtualCurrencyMoney(goldSpend, "trainingReset", _resetType);
        }
    }
}
