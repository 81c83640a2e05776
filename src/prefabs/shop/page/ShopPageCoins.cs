/*
 * Coin shop page that lists purchasable products from the payment service and preselects one when
 * shown. Payment changes rebuild the item list once the product request completes, and user
 * changes refresh the ads coin widget. Enabling the page clicks one existing item by a fixed
 * priority. Both handlers are detached on disable.
 */
using System.Linq;
using drataVio;
using drataVio.core;
using drataVio.models;
using drataVio.models.payment;
using prefabs.shop.item;
using UnityEngine;
using UnityEngine.UI;
using EntryPoint = scene.GameController;

namespace prefabs.shop.page
{
    public class ShopPageCoins : AShopPage
    {
        public ShopItemCoins itemPrefab;
        public LayoutGroup itemContainer;
        public GameObject unavailableHint;
        public AdsCoin adsCoin;

        /// <summary>
        /// Pooled item views; the pool is enumerated and counted directly for preselection.
        /// </summary>
        private GOPool<ShopItemCoins> _shopItemPool;

        private void Awake()
        {
            _shopItemPool = GOPool.Create(itemPrefab);
        }

        private void OnEnable()
        {
            Payment.Changed += Refresh;
            User.Changed += RefreshAds;
            PreSelectOneItem();
        }

        private void OnDisable()
        {
            Payment.Changed -= Refresh;
            User.Changed -= RefreshAds;
        }

        private void Refresh()
        {
            // The hint shows whenever payment is not initialized, before the product request
            // returns.
            unavailableHint.SetActive(!EntryPoint.instance.payment.IsInitialized());
            // Items are rebuilt inside the callback, so the list stays unchanged until products
            // arrive. Each run calls Mark, then one AddTo per product in list order, then Trim.
            EntryPoint.instance.payment.GetProducts().Done(allPurchasableItems =>
            {
                _shopItemPool.Mark();
                foreach (var item in allPurchasableItems)
                    _shopItemPool.AddTo(itemContainer).SetData(item);
                _shopItemPool.Trim();
            });
        }

        private void RefreshAds()
        {
            adsCoin.Refresh();
        }

        private bool ClickFirst(System.Func<ShopItemCoins, bool> predicate)
        {
            var item = _shopItemPool.FirstOrDefault(predicate);

            if (item == null) return false;

            item.OnClick();
            return true;
        }

        /// <summary>
        /// Each step ends the search at its first match. An offer only counts when advOffer is a
        /// ProductOffer, and a missing or unmatched offer falls through to the label checks.
        /// </summary>
        private void PreSelectOneItem()
        {
            // On the first enable the pool is empty, since Refresh runs only from Payment.Changed,
            // which is subscribed in the same OnEnable.
            if (_shopItemPool.Count == 0) return;

            //1. 孵化礼包Offer
            if (Models.payment.advOffer is Payment.ProductOffer id
                && ClickFirst(v => v.GetModel().GetProductID() == id.productID)) return;
            //2. 推荐打折
            if (ClickFirst(v => v.GetModel().GetPaymentLabelType() == PaymentLabelType.Expire)) return;
            //3. 推荐热门
            if (ClickFirst(v => v.GetModel().GetPaymentLabelType() == PaymentLabelType.Hot)) return;
            //4. 推荐名声
            if (ClickFirst(v => v.GetModel().GetPaymentLabelType() == PaymentLabelType.Famous)) return;
            //5. 选择第一个
            _shopItemPool.First().OnClick();
        }

        public void OnUnavailableClick()
        {
            // Handler for the unavailable state; it passes the coinShop key to
            // App.OpenExternalSite.
            App.OpenExternalSite("coinShop");
        }
    }
}
