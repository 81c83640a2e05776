// Stand-in for Unity IAP (UnityEngine.Purchasing): only what the game calls. See the README.
using System.Linq;

namespace UnityEngine.Purchasing
{
    // No store is reachable: initialization succeeds with the configured products, but a purchase fails,
    // unless a test has set the receipt the store should give.
    public static class UnityPurchasing
    {
        public static string testReceipt { get; set; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StoreController(listener, builder.products.Select(d => new Product(d)).ToArray());
            listener.OnInitialized(controller, controller);
        }

        private sealed class StoreController : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener _listener;

            public StoreController(IStoreListener listener, Product[] products)
            {
                _listener = listener;
                this.products = new ProductCollection(products);
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(string productId, string payload)
            {
                var product = products.WithID(productId);
                if (product == null)
                    _listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                else if (testReceipt == null)
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
                else
                {
                    product.receipt = testReceipt;
                    _listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
            }

            public void ConfirmPendingPurchase(Product product)
            {
                Debug.Log("UnityPurchasing: confirmed " + product.definition.id);
            }
        }
    }
}
