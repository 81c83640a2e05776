/*
 * Read-only view of a purchasable product: ID, localized price, icon, coins, bonus and label, plus
 * bag and collection variants, each paired with an Is check.
 */
using drataVio.models.payment;
using System;

namespace merc.core.payment
{
    public interface ISealPaymentProductModel
    {
        string GetProductID();
        string GetLocalizedPrice();
        string GetIconID();
        int GetCoins();
        int GetBonus();
        PaymentLabelType GetPaymentLabelType();
        /// <summary>
        /// Nullable, so a product can carry no expiry at all.
        /// </summary>
        DateTime? GetExpire();
        PaymentProductModel GetProduct();
        bool IsBagProduct();
        PaymentProductWithBagsModel GetBagProduct();
        bool IsCollectionProduct();
        PaymentProductCollectionModel GetCollectionProduct();
    }
}
