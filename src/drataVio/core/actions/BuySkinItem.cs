/*
 * Sends buySkinItem for a type found in Models.con.skinItems. After success, it reports that
 * item's coin price.
 */
using System;
using drataVio.models;

namespace drataVio.core.actions
{
    public sealed class BuySkinItem : AbstractUserAction<DefaultResult>
    {
        private readonly string _boughtItem;

        public BuySkinItem(ActionButton button, string type) : base("buySkinItem", button)
        {
            if (!Models.con.skinItems.ContainsKey(type)) throw new ArgumentException("type = " + type);

            _boughtItem = type;
            AddField("type", type);
        }

        /// <summary>
        /// The price is read from the skin item table after the response's models have been stored.
        /// </summary>
        protected override void OnSuccess(DefaultResult result)
        {
            var item = Models.con.skinItems[_boughtItem];
            FirebaseHelper.FireSpendVirtualCurrency("coin", item.coin, "skinItem", _boughtItem);
            FacebookHelper.FireSpendVirtualCurrencyCoin(item.coin, "skinItem", _boughtItem);
        }
    }
}
