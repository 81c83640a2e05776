/*
 * Sends buyPremiumItem for a type found in Models.con.premiumItems and then reports that item's
 * coin price.
 */
using System;
using drataVio.models;

namespace drataVio.core.actions
{
    public sealed class BuyPremiumItem : AbstractUserAction<DefaultResult>
    {
        private readonly string _boughtItem;

        public BuyPremiumItem(ActionButton button, string type) : base("buyPremiumItem", button)
        {
            if (!Models.con.premiumItems.ContainsKey(type)) throw new ArgumentException("type = " + type);

            _boughtItem = type;
            AddField("type", type);
        }

        /// <summary>
        /// The lookup runs after the response's models are applied, so the price comes from the
        /// current premium item table.
        /// </summary>
        protected override void OnSuccess(DefaultResult result)
        {
            var item = Models.con.premiumItems[_boughtItem];
            FirebaseHelper.FireSpendVirtualCurrency("coin", item.coin, "premiumItem", _boughtItem);
            FacebookHelper.FireSpendVirtualCurrencyCoin(item.coin, "premiumItem", _boughtItem);
        }
    }
}
