/*
 * Sends buyAndStartBuilding for a building's type. After success, it reports the caller-supplied
 * coin amount and the building's level to both analytics helpers.
 */
using System.Collections.Generic;
using drataVio.models;

namespace drataVio.core.actions
{
    public sealed class BuyAndStartBuilding : AbstractUserAction<DefaultResult>
    {
        private readonly Town.Building _building;
        private readonly int _coinsNeeded;

        public BuyAndStartBuilding(ActionButton button, Town.Building building, int coinsNeeded) : base(
            "buyAndStartBuilding", button)
        {
            _building = building;
            _coinsNeeded = coinsNeeded;
            AddField("type", _building.type);
        }

        /// <summary>
        /// The level is read from the Building object at success time, after the response's models
        /// are applied.
        /// </summary>
        protected override void OnSuccess(DefaultResult result)
        {
            FirebaseHelper.FireSpendVirtualCurrency("coin", _coinsNeeded, "buyAndStartBuilding", _building.type,
                new Dictionary<string, string> {{"level", _building.level.ToString()}});
            FacebookHelper.FireSpendVirtualCurrencyCoin(_coinsNeeded, "buyAndStartBuilding", _building.type,
                new Dictionary<string, object> {{"level", _building.level.ToString()}});
        }
    }
}
