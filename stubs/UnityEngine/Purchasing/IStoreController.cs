// Stand-in for Unity IAP (UnityEngine.Purchasing): only what the game calls. See the README.
namespace UnityEngine.Purchasing
{
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId, string payload);
        void ConfirmPendingPurchase(Product product);
    }
}
