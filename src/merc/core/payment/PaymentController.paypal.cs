/*
 * Builds the purchasable product list for the PayPal path by pairing each server payment product
 * with the constants payment item of the same product ID, priced in the user's currency. The
 * constructor subscribes OnPaymentChanged to Payment changes; each change rebuilds the list,
 * resolves the initialization promise the first time, and triggers the offer popup. GetProducts
 * waits on that promise, so callers get a list only after the first Payment change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using merc.core.payment;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.payment;
using Newtonsoft.Json;
using Debug = UnityEngine.Debug;

namespace merc.core.payment
{
	public class PaypalPaymentController : IPaymentController
	{
		private List<ISealPaymentProductModel> _products;

		public PaypalPaymentController()
		{
			ChangeEventSource<Payment>.Changed += OnPaymentChanged;
		}

		private void OnPaymentChanged()
		{
			// The capacity is only a size hint; products without a matching payment item are
			// skipped.
			_products
				= new List<ISealPaymentProductModel>(Models.con.paymentItems.Count());
			
			var products = Models.payment.products;
			for (int i = 0, iend = products.Length; i < iend; ++i)
			{
				var paymentProduct = products[i];
				// FirstOrDefault takes the first payment item with an equal productID; if none
				// matches, the product is left out, because the price comes from that item.
				var paymentItem = Models.con.paymentItems.FirstOrDefault(p => p.productID.Equals(paymentProduct.productID));
				if (paymentItem != null)
					_products.Add(new PaypalPaymentProduct(paymentProduct, paymentItem, Models.user.currency));
			}

			// The promise is resolved only while it is pending, so it resolves once; later changes
			// only replace the list.
			if (_initializedPromise.CurState == RSG.PromiseState.Pending)
				_initializedPromise.Resolve();

			prefabs.PaymentOffers.HandleOfferPopup();
		}

		private readonly RSG.Promise _initializedPromise
			= new RSG.Promise();
		
		

		public void PurchaseProduct(PaymentProductModel product)
		{
			new CreatePaypalPayment(product.productID, product.offerID).Run(result =>
			{
			});
		}

		private string GetPaymentMode()
		{
			return "live";
		}

		public bool IsInitialized()
		{
			return _initializedPromise.CurState == RSG.PromiseState.Resolved;
		}

		public RSG.IPromise<ISealPaymentProductModel[]> GetProducts()
		{
			// Waits for the first Payment change, then hands out a snapshot array, so a later
			// rebuild does not alter what the caller holds.
			return _initializedPromise.Then(() =>
			{
				var promise = new RSG.Promise<ISealPaymentProductModel[]>();
				promise.Resolve(_products.ToArray());
				return promise;
			});
		}

		#region paypal specific implementations

		#region product

		/// <summary>
		/// Adapts a server payment product plus its constants payment item to
		/// ISealPaymentProductModel; everything except the price is read from the product.
		/// </summary>
		public sealed class PaypalPaymentProduct : ISealPaymentProductModel
		{
			private readonly PaymentProductModel _paymentProduct;
			private readonly Constants.PaymentItem _paymentItem;
			private readonly string _userCurrency;

			public PaypalPaymentProduct(PaymentProductModel paymentProduct, Constants.PaymentItem paymentItem, string userCurrency)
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
				// The price comes from the payment item for the currency captured at construction,
				// which is Models.user.currency at the time of the rebuild.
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

			public DateTime? GetExpire()
			{
				return _paymentProduct.dtExpire;
			}

			public PaymentProductModel GetProduct()
			{
				return _paymentProduct;
			}

			/// <summary>
			/// Subtype checks; the matching Get methods return null for a product of another type.
			/// </summary>
			public bool IsBagProduct()
			{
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

		#endregion

		#endregion
	}
}
