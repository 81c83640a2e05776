/*
 * Payment model holding the payer flag, the product list and an advertised offer, reported as
 * Models.Types.payment. The Offer subclasses add a product ID or a bonus cap. dtEnd defaults to
 * DateTime.MinValue, which lies before any real time.
 */
using drataVio.models.payment;
using System;

namespace drataVio.models
{
    public sealed class Payment : ChangeEventSource<Payment>
    {
        public Payment()
        {
        }

        public override Models.Types type
        {
            get { return Models.Types.payment; }
        }

        public bool aPayer;
        public PaymentProductModel[] products;
        public Offer advOffer;

        public class Offer
        {
            public int offerID;
            public DateTime dtEnd = DateTime.MinValue;
        }

        public class ProductOffer : Offer
        {
            public string productID;
        }

        public class HolidayOffer : Offer
        {
            public int maxBonus;
        }

        public class VideoOffer : Offer
        {
            public int maxBonus;
        }
    }
}
