/*
 * Fills the advertised product offer once the payment service's product list arrives. It picks the
 * product whose ID matches the offer's productID and hands it to the product view and description
 * text.
 */
using System.Linq;
using drataVio.models;
using static drataVio.models.Constants;
using static drataVio.models.Payment;
using UnityEngine;
using UnityEngine.UI;

using merc.core.payment;

namespace prefabs {
	using scene;

	public class PaymentProductOffer : MonoBehaviour {
        public PaymentProductOfferProduct product;
        public Text description;

        public void Refresh() {
			ProductOffer productOffer = Models.payment.advOffer as ProductOffer;
            
            GameController.instance.payment.GetProducts().Then((products) => {
                // First needs a matching product; if none matches, it throws inside the callback.
                ISealPaymentProductModel paymentProduct = products.First(p => p.GetProductID() == productOffer.productID);
                product.SetData(paymentProduct);
                description.text = paymentProduct.GetProduct().GetDescription();
            }).Done();
        }
    }
}
