/*
 * Builds the "sellTradeWare" action for a button, with the ware type as its only field.
 */
namespace drataVio.core.actions
{
    public sealed class SellTradeWare : AbstractUserAction<DefaultResult>
    {
        public SellTradeWare(ActionButton button, string wareType) : base("sellTradeWare", button)
        {
            AddField("wareType", wareType);
        }
    }
}
