// Stand-in for Unity IAP (UnityEngine.Purchasing): only what the game calls. See ../../README.md.
namespace UnityEngine.Purchasing
{
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId, string payload);
        void ConfirmPendingPurchase(Product product);
    }
}
