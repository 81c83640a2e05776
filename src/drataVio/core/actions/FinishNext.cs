/*
 * Finishes a pending town entry by its nextID. On success it reports the coins spent to both
 * analytics helpers, described by the entry's class, type and num.
 */
using drataVio.models;
using drataVio.models.types.NextEntry;

namespace drataVio.core.actions
{
    public sealed class FinishNext : AbstractUserAction<DefaultResult>
    {
        /// <summary>
        /// Taken from Models.town.next when the action is built. OnSuccess reads this field rather
        /// than looking the entry up again.
        /// </summary>
        private readonly Town.NextEntry _next;

        public FinishNext(ActionButton button, int nextID) : base("finishNext", button)
        {
            _next = Models.town.next[nextID];
            AddField("nextID", nextID);
        }

        protected override void OnSuccess(DefaultResult result)
        {
            // The coin count is computed from the entry only at success time. The extra "num"
            // value is sent as a string in both dictionaries, even though the second dictionary's
            // values are typed object.
            var coins = _next.GetCompletionCoins();
            FirebaseHelper.FireSpendVirtualCurrency("coin",
                coins, _next.clazz.ToFinishString(), _next.type,
                new System.Collections.Generic.Dictionary<string, string> { { "num", _next.num.ToString() } });
            FacebookHelper.FireSpendVirtualCurrencyCoin(coins, _next.clazz.ToFinishString(),
                _next.type, new System.Collections.Generic.Dictionary<string, object> { { "num", _next.num.ToString() } });
        }
    }
}
