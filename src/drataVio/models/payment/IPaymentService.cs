/*
 * Data classes for store receipts and purchasable products, whose methods build localized titles
 * and descriptions through Models.i18n. PaymentBagProductModel formats one bag entry and picks a
 * key pattern by its clazz. PaymentProductModel describes a coin package. The collection subclass
 * uses purchase and next-collection dates for a package that pays out over a duration. The bags
 * subclass lists its contained items one per line. Any missing translation appears as "#key",
 * following Localization.Get.
 */
using System;

namespace drataVio.models.payment
{
    public class AmazonReceipt
    {
        public bool isSandbox;
        public string userId;
        public string receiptId;
    }

    public class GooglePlayReceipt
    {
        public string json;
        public string signature;
    }

    public class PaymentBagProductModel
    {
        public int amount;
        public string clazz;
        public string type;

        public string ToLocalizedString()
        {
            string clazzName, typeName;
            // Each known clazz has its own key scheme for the class label and the type title;
            // unknown classes fall through to the generic "shop.clazzName." and "shop.typeName."
            // keys.
            if (clazz == "booster")
            {
                clazzName = Models.i18n.Get("booster");
                typeName = Models.i18n.Get("booster_" + type + "_title");
            }
            else if (clazz == "durationItem")
            {
                clazzName = Models.i18n.Get("durationItem");
                typeName = Models.i18n.Get("shop_items_duration_title_" + type);
            }
            else if (clazz == "premiumItem")
            {
                clazzName = Models.i18n.Get("premiumItem");
                typeName = Models.i18n.Get("shop_items_premium_title_" + type);
            }
            else if (clazz == "skinItem")
            {
                clazzName = Models.i18n.Get("skinItem");
                typeName = Models.i18n.Get("shop_items_skins_title_" + type);
            }
            else if (clazz == "resource")
            {
                // Resources skip the class label and format the amount with group separators
                // ("N0"), for example "12,000 x ..." in an English culture.
                return amount.ToString("N0") + " x " + Models.i18n.Get("shop_resource_" + type);
            }
            else
            {
                clazzName = Models.i18n.Get("shop.clazzName." + clazz);
                typeName = Models.i18n.Get("shop.typeName." + clazz + "." + type);
            }
            
            // The other branches print the amount unformatted in the form "amount x class: type".
            return amount + " x " + clazzName + ": " + typeName;
        }
    }

    public class PaymentProductModel
    {
        public string productID;
        public string iconID; // corresponds to product[] mapping, no model logic, set by app
        public int coins;
        public int bonus;

        public PaymentLabelType label;
        public DateTime? dtExpire;
        public int offerID;
        public int offerBonus; // combined static and offer bonus

        public virtual string GetTitle()
        {
            return Models.i18n.Get("coin_value", "coins", coins);
        }

        public virtual string GetDescription()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(Models.i18n.Get("shop_product_description", "coins", coins));
            // The bonus line is appended only for a bonus of 5 or more.
            if (bonus >= 5) sb.AppendLine().Append(Models.i18n.Get("shop_product_bonus_description", "bonus", bonus));
            return sb.ToString();
        }
    }

    public class PaymentProductCollectionModel : PaymentProductModel
    {
        public int duration;
        public int coinsInstant;
        public int coinsPerCollect;

        public DateTime? dtBought;
        public DateTime? dtNextCollection;

        public int GetDaysLeft()
        {
            // Remaining time is duration in seconds minus time since purchase, and .Days drops the
            // fraction: a 7-day package bought 2.5 days ago gives 4. An unbought package gives 0,
            // and the value turns negative after expiry.
            return !dtBought.HasValue
                ? 0
                : (TimeSpan.FromSeconds(duration) - (App.ServerNow - dtBought.Value)).Days;
        }

        public bool IsBought()
        {
            return dtBought.HasValue;
        }

        public bool IsCollectible()
        {
            // Requires dtNextCollection to be set whenever dtBought is, because .Value throws on
            // null.
            return IsBought() && dtNextCollection.Value <= App.ServerNow;
        }

        public override string GetTitle()
        {
            // duration is in seconds, so integer division by 86400 gives whole days: 2592000
            // becomes 30.
            return Models.i18n.Get("payment_collection_title", "days", duration/86400);
        }

        public override string GetDescription()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (IsCollectible())
            {
                // A collectible package shows the coins per collection and the days left;
                // otherwise the text shows the instant coins, the per-collection coins and the
                // total days.
                sb.Append(Models.i18n.Get("shop_collectible_description", "coinsPerCollect", coinsPerCollect, "days", GetDaysLeft()));
            }
            else
            {
                sb.Append(Models.i18n.Get("shop_collection_description", "coinsInstant", coinsInstant, "coinsPerCollect", coinsPerCollect, "days", duration/86400));
            }
            return sb.ToString();
        }
    }

    public class PaymentProductWithBagsModel : PaymentProductModel
    {
        public int bagNum;
        public PaymentBagProductModel[] products;

        public override string GetDescription()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(Models.i18n.Get("bagDetailsLabel", "coins", coins, "bags", bagNum));
            foreach (var product in products)
            {
                // Each bag item goes on its own line below the summary line.
                sb.AppendLine().Append(product.ToLocalizedString());
            }
            return sb.ToString();
        }
    }
}
