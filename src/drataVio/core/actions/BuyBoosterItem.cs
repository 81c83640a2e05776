/*
 * Sends buyBoosterItem with a booster type and a number of charges. After success, it reports the
 * booster's coin value to both analytics helpers.
 */
using System;
using System.Collections.Generic;
using drataVio.models;

namespace drataVio.core.actions
{
    public sealed class BuyBoosterItem : AbstractUserAction<DefaultResult>
    {
        readonly Constants.BoosterItem _booster;
        readonly  int _num;

        public BuyBoosterItem(ActionButton button, string type, int num) : base("buyBoosterItem", button)
        {
            // TryGetValue fills the readonly _booster in the constructor. An unknown type throws
            // ArgumentException before any field is added.
            if (!Models.con.boosterItems.TryGetValue(type, out _booster))
                throw new ArgumentException("type = " + type);

            _num = num;
            AddField("type", type);
            AddField("charges", num);
        }

        protected override void OnSuccess(DefaultResult result)
        {
            // The coin figure is the booster's own coin value, not scaled by num. For num = 3, the
            // report carries coin = _booster.coin and a separate "num" = "3".
            FirebaseHelper.FireSpendVirtualCurrency("coin", _booster.coin, "booster", _booster.type,
                new Dictionary<string, string> {{"num", _num.ToString()}});
            FacebookHelper.FireSpendVirtualCurrencyCoin(_booster.coin, "booster", _booster.type,
                new Dictionary<string, object> {{"num", _num.ToString()}});
        }
    }
}
