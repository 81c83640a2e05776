/*
 * Sends buyAndStartTrainingReset with a reset type, which is not checked. After success, it
 * reports the coin amount the caller passed in to both analytics helpers.
 */
using drataVio.models;
using Math = System.Math;

namespace drataVio.core.actions
{
    public sealed class BuyAndStartTrainingReset : AbstractUserAction<DefaultResult>
    {
        private readonly string _resetType;
        private readonly int _resetCoins;

        public BuyAndStartTrainingReset(ActionButton button, string resetType, int resetCoins) : base(
            "buyAndStartTrainingReset", button)
        {
            _resetType = resetType;
            _resetCoins = resetCoins;
            AddField("type", resetType);
        }

        protected override void OnSuccess(DefaultResult result)
        {
            FirebaseHelper.FireSpendVirtualCurrency("coin", _resetCoins, "trainingReset", _resetType);
            FacebookHelper.FireSpendVirtualCurrencyCoin(_resetCoins, "trainingReset", _resetType);
        }
    }
}
