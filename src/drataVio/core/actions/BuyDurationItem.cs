/*
 * Sends buyDurationItem for a type found in Models.con.durationItems. After success, it reports
 * that item's coin price.
 */
using System;
using drataVio.models;

namespace drataVio.core.actions
{
    public sealed class BuyDurationItem : AbstractUserAction<DefaultResult>
    {
        private readonly string _boughtItem;

        public BuyDurationItem(ActionButton button, string type) : base("buyDurationItem", button)
        {
            if (!Models.con.durationItems.ContainsKey(type)) throw new ArgumentException("type = " + type);

            _boughtItem = type;
            AddField("type", type);
        }

        protected override void OnSuccess(DefaultResult result)
        {
            // The price is looked up at success time, after the response's models are stored, so
            // it comes from the table as it stands then.
            var item = Models.con.durationItems[_boughtItem];
            FirebaseHelper.FireSpendVirtualCurrency("coin", item.coin, "durationItem", _boughtItem);
            FacebookHelper.FireSpendVirtualCurrencyCoin(item.coin, "durationItem", _boughtItem);
        }
    }
}
