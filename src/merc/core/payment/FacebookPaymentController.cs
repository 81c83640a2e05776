/*
 * Supplies payment products and purchases for the Facebook canvas build. The constructor fetches
 * the user's Facebook currency and only then subscribes to payment changes. Each change rebuilds
 * the product list by pairing each payment product with the config payment item that has the same
 * productID. The first change also resolves the initialization promise. GetProducts waits on that
 * promise, so it yields nothing until the currency is known and a payment change has arrived.
 * PurchaseProduct opens the Facebook pay dialog and allows one purchase at a time.
 */
using System.Collections.Generic;
using Facebook.Unity;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.payment;
using RSG;
using UnityEngine;
using System.Linq;

namespace merc.core.payment
{
    public class FacebookPaymentController : IPaymentController
    {
        public FacebookPaymentController()
        {
            FacebookHelper.GetCurrency().Done(currency => {
                _userCurrency = currency.user_currency;
                // Subscribing only after the currency is known means products are never built
                // without it. If GetCurrency fails, the error is reported and the controller never
                // initializes, so GetProducts stays pending.
                ChangeEventSource<Payment>.Changed += OnPaymentChanged;
            }, error => {
                Debug.LogError(error);
                new ReportClientError(new Dictionary<string, string>() {
                    { "FBPaymentFailed", error.ToString() }
                }).Run();
            });
        }

        private readonly Promise _initializedPromise = new Promise();

        private List<ISealPaymentProductModel> _products;

        private void OnPaymentChanged()
        {
            // The list is rebuilt from scratch on every change. Products with no matching config
            // item are dropped.
            _products = new List<ISealPaymentProductModel>(Models.con.paymentItems.Count());

            foreach (PaymentProductModel paymentProduct in Models.payment.products) {
                Constants.PaymentItem paymentItem = Models.con.paymentItems
                    .FirstOrDefault(p => p.productID.Equals(paymentProduct.productID));
                if (paymentItem != null) {
                    _products.Add(new FacebookPaymentProduct(paymentProduct, paymentItem, _userCurrency));
                }
            }

            // Payment changes can fire many times, but the promise may only be resolved once,
            // while it is still pending.
            if (_initializedPromise.CurState == PromiseState.Pending) {
                _initializedPromise.Resolve();
            }

            // Runs on every payment change, including the first.
            prefabs.PaymentOffers.HandleOfferPopup();
        }

        private bool _isCurrentlyPurchasing;

        public void PurchaseProduct(PaymentProductModel product)
        {
            // A second purchase while one is open shows a dialog and leaves the flag untouched.
            if (_isCurrentlyPurchasing) {
                Dialog.Ok(
                    Models.i18n.Get("payment.purchaseActive.title"),
                    Models.i18n.Get("payment.purchaseActive.text"));
                return;
            }

            _isCurrentlyPurchasing = true;

            // The placeholders are filled in order: base URL, gameID, userID, offerID, offerBonus,
            // currency and productID.
            string purchaseURL = string.Format(
				"{0}/fbProductApp.php?gameID={1}&userID={2}&gameOfferID={3}&gameOfferBonus={4}&currency={5}&product={6}",
                drataVio.Request.PAYMENT_BASE_URL, Models.con.game.gameID, Models.user.userID, product.offerID, product.offerBonus, _userCurrency, product.productID
            );
            FB.Canvas.Pay(purchaseURL, "purchaseitem", 1, null, null, null, null, null, delegate (IPayResult response) {
                // The flag is cleared whatever the response says. The response is not inspected
                // here.
                _isCurrentlyPurchasing = false;
            });
        }

        public bool IsInitialized()
        {
            return _initializedPromise.CurState == PromiseState.Resolved;
        }

        public IPromise<ISealPaymentProductModel[]> GetProducts()
        {
            // Each call copies the current list into a new array, so callers cannot change
            // _products.
            return _initializedPromise.Then(() => {
                    Promise<ISealPaymentProductModel[]> promise = new Promise<ISealPaymentProductModel[]>();
                    promise.Resolve(_products.ToArray());
                    return promise;
                });
        }

        private string _userCurrency;

        /// <summary>
        /// Adapts a server product and its config item to ISealPaymentProductModel. The price comes
        /// from the config item in the user's Facebook currency, and the other getters read the
        /// product model.
        /// </summary>
        public sealed class FacebookPaymentProduct : ISealPaymentProductModel
        {
            private readonly PaymentProductModel _paymentProduct;
            private readonly Constants.PaymentItem _paymentItem;
            private readonly string _userCurrency;

            public FacebookPaymentProduct(PaymentProductModel paymentProduct, Constants.PaymentItem paymentItem, string userCurrency)
            {
                _paymentProduct = paymentProduct;
                _paymentItem = paymentItem;
                _userCurrency = userCurrency;
            }

            string ISealPaymentProductModel.GetProductID()
            {
                return _paymentProduct.productID;
            }

            string ISealPaymentProductModel.GetLocalizedPrice()
            {
                return _paymentItem.GetPriceByCurrency(_userCurrency);
            }

            public string GetIconID()
            {
                return _paymentProduct.iconID;
            }

            public int GetCoins()
            {
                return _paymentProduct.coins;
            }

            public int GetBonus()
            {
                return _paymentProduct.bonus;
            }

            public PaymentLabelType GetPaymentLabelType()
            {
                return _paymentProduct.label;
            }

            public System.Nullable<System.DateTime> GetExpire()
            {
                return _paymentProduct.dtExpire;
            }


			public PaymentProductModel GetProduct()
			{
				return _paymentProduct;
			}


			public bool IsBagProduct()
			{
				// The Is methods test the product's subtype. The matching Get methods return null
				// when the product is not that subtype.
				return _paymentProduct is PaymentProductWithBagsModel;
			}


			public PaymentProductWithBagsModel GetBagProduct()
			{
				return _paymentProduct as PaymentProductWithBagsModel;
			}


			public bool IsCollectionProduct()
			{
				return _paymentProduct is PaymentProductCollectionModel;
			}


			public PaymentProductCollectionModel GetCollectionProduct()
			{
				return _paymentProduct as PaymentProductCollectionModel;
			}
        }
    }
}
