/*
 * Holds a payment's cart ID, product ID, paid cents and coins. Fire hands the event to On's
 * subscribers, if any are attached.
 */
namespace drataVio.core.serverEvent
{
	public class PaymentCoinEarnEvent : IServerEvent
	{
		//INPUT:
		//<coinEarn cartID="2" productID="com.example.game.payment.50" paidCent="5000" coin="50"/>
		public int cartID;
		public string productID;
		public int paidCent;
		public int coin;

		public delegate void OnPaymentCoinEarnEventDelegate(PaymentCoinEarnEvent e);
		public static event OnPaymentCoinEarnEventDelegate On;

		public void Fire() {
			if(On != null) On(this);
		}
	}
}
