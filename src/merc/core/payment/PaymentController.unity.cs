/*
 * Runs in-app purchases through Unity IAP. On the first constants change, it registers each
 * constants payment item as a consumable under per-store IDs and starts initialization. On
 * success, it keeps the store controller and, on each Payment change, builds the product list from
 * the server products that the store also knows, resolving the initialization promise the first
 * time. ProcessPurchase forwards each receipt to the matching server payment action and confirms
 * it with the store only in that action's callback. A one-time fallback lists bought collection
 * products if no list has been built yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using merc.core.payment;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.payment;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Purchasing;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace merc.core.payment
{
	public class UnityPaymentController : IPaymentController, IStoreListener
	{
		/// <summary>
		/// The prefix is joined with "." and the product ID to form the IDs for Google Play, Amazon
		/// and the Apple App Store; the Mac prefix serves the Mac App Store.
		/// </summary>
		private const string COMMON_BUNDLE_ID = "com.seal.vikings";
		private const string MAC_BUNDLE_ID = "com.seal.vikingsMac";

		public UnityPaymentController()
		{ 
			ChangeEventSource<Constants>.Changed += OnConstantsChanged;
		}

		private void OnConstantsChanged()
		{ 
			// Unsubscribes first, so store initialization happens once no matter how often
			// constants change later.
			ChangeEventSource<Constants>.Changed -= OnConstantsChanged;
				
			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			// Each item is registered as a consumable under its own product ID; for example,
			// product p1 maps to COMMON_BUNDLE_ID + ".p1" on three stores and MAC_BUNDLE_ID +
			// ".p1" on the Mac store.
			foreach (var item in Models.con.paymentItems)
				builder.AddProduct(item.productID,ProductType.Consumable,
					new IDs
					{
						{COMMON_BUNDLE_ID + "." + item.productID, GooglePlay.Name, AmazonApps.Name, AppleAppStore.Name},
						{MAC_BUNDLE_ID + "." + item.productID, MacAppStore.Name},
					});

			UnityPurchasing.Initialize(this, builder);


			// Subscribed after Initialize; the fallback runs on the next Payment change and acts
			// only if no list exists at that point.
			ChangeEventSource<Payment>.Changed += SetupCollectionProductFallback;
		}

		private IStoreController _controller;

		/// <summary>
		/// Called when store initialization succeeds. It keeps the controller and only then listens
		/// for Payment changes, because OnPaymentChanged reads _controller.products.
		/// </summary>
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			_controller = controller;
			
			var app = App.instance;
			app.SetupCulture(true);
			
			ChangeEventSource<Payment>.Changed += OnPaymentChanged;
		}

		private List<ISealPaymentProductModel> _products;

		private void OnPaymentChanged()
		{
			var unityProducts = _controller.products.all;
			
			_products
				= new List<ISealPaymentProductModel>(Models.payment.products.Length);
			
			var products = Models.payment.products;
			for (int i = 0, iend = products.Length; i < iend; ++i)
			{
				var paymentProduct = products[i];
				// Only products the store returned are offered; a server product with no store
				// product of the same ID is skipped.
				var product
					= unityProducts.FirstOrDefault(p => p.definition.id.Equals(paymentProduct.productID));
				if (product != null)
					_products.Add(
						new UnityPaymentProduct(product, paymentProduct));
			}

			if (_initializedPromise.CurState == RSG.PromiseState.Pending)
				_initializedPromise.Resolve();

			prefabs.PaymentOffers.HandleOfferPopup();
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			// Rejecting keeps IsInitialized false and makes the promise from GetProducts reject.
			_initializedPromise.Reject(new Exception(error.ToString()));
			
			
			var keyValuePairs = new Dictionary<string, string>
			{
				{"UnityPurchasingFailed", error.ToString()}
			};
			
			var fileWrittenSuccessfully
				= true;
			try
			{
				
				// Opening and disposing a file in persistentDataPath tests write access; any
				// exception message goes into the report.
				System.IO.File.OpenWrite(System.IO.Path.Combine(Application.persistentDataPath, "readWriteTest")).Dispose();
			}
			catch(Exception exception)
			{
				fileWrittenSuccessfully = false;
				keyValuePairs.Add("IOException", exception.Message);
			}

			keyValuePairs.Add("PersistentDataPath", Application.persistentDataPath);
			keyValuePairs.Add("ReadWriteAccess", fileWrittenSuccessfully ? "true" : "false");

			new ReportClientError(keyValuePairs).Run();
		}

		/// <summary>
		/// Falls back to the bought collection products
		/// when no products could be retrieved from the store.
		/// </summary>
		private void SetupCollectionProductFallback()
		{
			// It removes itself first, so it runs on exactly one Payment change.
			ChangeEventSource<Payment>.Changed -= SetupCollectionProductFallback;
			
			// A list already built from store products takes priority, and the fallback never
			// replaces it.
			if (_products != null)
				return;

			var products = Models.payment.products
				.Where(p => p is PaymentProductCollectionModel && (p as PaymentProductCollectionModel).IsBought())
				.ToArray();
			
			// These products get a null store Product, so their localized price is an empty
			// string, and the initialization promise is not resolved here.
			_products = new List<ISealPaymentProductModel>(products.Length);
			foreach (var product in products)
				_products.Add(new UnityPaymentProduct(null, product));
		}

		private readonly RSG.Promise _initializedPromise
			= new RSG.Promise();

		public bool IsInitialized()
		{
			return _initializedPromise.CurState == RSG.PromiseState.Resolved;
		}

		/// <summary>
		/// Set when a purchase starts and cleared by OnPurchaseFailed or OnSuccessPurchase; while
		/// it is set, further purchase requests only show a dialog.
		/// </summary>
		private bool _isCurrentlyPurchasing;

		public void PurchaseProduct(PaymentProductModel product)
		{
			if (_isCurrentlyPurchasing)
			{
				Dialog.Ok(Models.i18n.Get("payment.purchaseActive.title"), Models.i18n.Get("payment.purchaseActive.text"));
				return;
			}

			_isCurrentlyPurchasing = true;
			// The purchase waits for store initialization; the payload records the offer ID and
			// the server time in UTC, as a string.
			_initializedPromise
				.Then(() =>
				{
					var developerPayload = JsonConvert.SerializeObject(new
					{
						offerID = product.offerID,
						purchasingTime = App.ServerNow.ToUniversalTime().ToString()
					});
					_controller.InitiatePurchase(product.productID, developerPayload);
				})
				.Done();
		}

		public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
		{
			_isCurrentlyPurchasing = false;
			
			// A user cancel clears the flag silently; any other reason is also logged.
			if(p == PurchaseFailureReason.UserCancelled)
				return;

			Debug.LogError("couldn't purchase because of '" + p + "'");
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			// Without a receipt there is nothing to validate, so the purchase stays pending with
			// the store.
			if (!e.purchasedProduct.hasReceipt)
			{
				return PurchaseProcessingResult.Pending;
			}

			var price = e.purchasedProduct.metadata.localizedPrice;
			var currency = e.purchasedProduct.metadata.isoCurrencyCode;


			// The receipt is a JSON wrapper; its Store name selects the server action, and Payload
			// holds the store-specific data.
			var purchaseReceipt = JsonConvert.DeserializeObject<PurchaseReceipt>(e.purchasedProduct.receipt);
			
			
			switch (purchaseReceipt.Store)
			{
				case MacAppStore.Name:
				case AppleAppStore.Name:
					new PayApplePayment(purchaseReceipt.Payload, price, currency)
						.Run(result => OnSuccessPurchase(e.purchasedProduct));
					break;
				case GooglePlay.Name:
					// Extract original json and signature to validate
					var googlePlayReceipt
						= JsonConvert.DeserializeObject<GooglePlayReceipt>(purchaseReceipt.Payload);

					new PayGooglePayment(googlePlayReceipt.json, googlePlayReceipt.signature, price, currency)
						.Run(result => OnSuccessPurchase(e.purchasedProduct));
					break;
				case AmazonApps.Name:
					var amazonReceipt
						= JsonConvert.DeserializeObject<AmazonReceipt>(purchaseReceipt.Payload);
					new PayAmazonPayment(amazonReceipt.userId, amazonReceipt.receiptId, price, currency)
						.Run(result => OnSuccessPurchase(e.purchasedProduct));
					break;
			}

			
			// Always returns Pending, so the store keeps the transaction open until
			// OnSuccessPurchase calls ConfirmPendingPurchase after the server action succeeds; a
			// store name matching no case sends nothing.
			return PurchaseProcessingResult.Pending;
		}

		private void OnSuccessPurchase(Product purchasedProduct)
		{
			// Confirming completes the purchase with the store; then the flag is cleared and the
			// price, currency and product ID are passed to FacebookHelper.FirePurchase.
			_controller.ConfirmPendingPurchase(purchasedProduct);
			
			_isCurrentlyPurchasing = false;
			
			FacebookHelper.FirePurchase((float) purchasedProduct.metadata.localizedPrice,
				purchasedProduct.metadata.isoCurrencyCode, purchasedProduct.definition.id);
		}

		public RSG.IPromise<ISealPaymentProductModel[]> GetProducts()
		{
			return _initializedPromise.Then(() =>
			{
				var promise = new RSG.Promise<ISealPaymentProductModel[]>();
				promise.Resolve(_products.ToArray());
				return promise;
			});
		}

		#region specific implementations

		#region product

		/// <summary>
		/// Wraps a store Product, which is null for fallback collection products, together with the
		/// server product model; only the price comes from the store Product.
		/// </summary>
		public sealed class UnityPaymentProduct : ISealPaymentProductModel
		{
			private readonly Product _product;
			private readonly PaymentProductModel _paymentProduct;

			public UnityPaymentProduct(Product product, PaymentProductModel paymentProduct)
			{
				_product = product;
				_paymentProduct = paymentProduct;
			}

			string ISealPaymentProductModel.GetProductID()
			{
				return _paymentProduct.productID;
			}
			

			string ISealPaymentProductModel.GetLocalizedPrice()
			{
				return _product == null ? string.Empty : _product.metadata.localizedPriceString;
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

		/// <summary>
		/// Json.NET deserializes this through the constructor, whose parameter names match the JSON
		/// keys Store, TransactionID and Payload.
		/// </summary>
		sealed class PurchaseReceipt
		{
			public readonly string Store;
			public readonly string TransactionID;
			public readonly string Payload;

			[JsonConstructor]
			public PurchaseReceipt(string Store, string TransactionID, string Payload)
			{
				this.Store = Store;
				this.TransactionID = TransactionID;
				this.Payload = Payload;
			}
		}

		#endregion

		#endregion
	}
}
