/*
 * Payment entry point: check initialization, buy a product, and fetch product models through a
 * promise.
 */
using drataVio.models.payment;
using RSG;

namespace merc.core.payment
{
    public interface IPaymentController
    {
        bool IsInitialized();
        void PurchaseProduct(PaymentProductModel product);
        IPromise<ISealPaymentProductModel[]> GetProducts();
    }
}
