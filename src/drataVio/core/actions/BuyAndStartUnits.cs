/*
 * Sends buyAndStartUnits for a unit class and count. After success, it reports the caller-supplied
 * coin price with the count as an extra parameter.
 */
using System.Collections.Generic;
using drataVio.models;

namespace drataVio.core.actions
{
    public class BuyAndStartUnits : AbstractUserAction<DefaultResult>
    {
        private readonly UnitClass _unitClass;
        private readonly int _num;
        private readonly int _price;

        public BuyAndStartUnits(ActionButton button, UnitClass clazz, int num, int coinsNeeded) : base(
            "buyAndStartUnits", button)
        {
            // Negative counts throw ArgumentException; zero is accepted.
            if (num < 0) throw new System.ArgumentException("num = " + num);

            _unitClass = clazz;
            _num = num;
            _price = coinsNeeded;
            // The class is sent as the text of its ToString() value.
            AddField("class", _unitClass.ToString());
            AddField("num", num);
        }

        protected override void OnSuccess(DefaultResult result)
        {
            FirebaseHelper.FireSpendVirtualCurrency("coin", _price, "buyAndStartUnits", _unitClass.ToString(),
                new Dictionary<string, string> {{"num", _num.ToString()}});
            FacebookHelper.FireSpendVirtualCurrencyCoin(_price, "buyAndStartUnits", _unitClass.ToString(),
                new Dictionary<string, object> {{"num", _num.ToString()}});
        }
    }
}
