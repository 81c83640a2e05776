/*
 * Builds the "setAvatarItems" action with the item IDs as a JSON array and the coins, and once it
 * succeeds reports the coins as spent.
 */
using Newtonsoft.Json;

namespace drataVio.core.actions
{
    public sealed class SetAvatarItems : AbstractUserAction<DefaultResult>
    {
        private readonly int _coins;

        public SetAvatarItems(ActionButton button, int[] itemIDs, int coins) : base("setAvatarItems", button)
        {
            _coins = coins;
            AddField("itemIDs", JsonConvert.SerializeObject(itemIDs));
            AddField("coins", coins);
        }

        protected override void OnSuccess(DefaultResult result)
        {
            // No spend event is fired for zero or negative coins.
            if (_coins <= 0) return;
            FirebaseHelper.FireSpendVirtualCurrency("coin", _coins, "avatarItems", "avatar");
            FacebookHelper.FireSpendVirtualCurrencyCoin(_coins, "avatarItems", "avatar");
        }
    }
}
