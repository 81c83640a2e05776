/*
 * Drives one coin-offer tile from an ISealPaymentProductModel and serves as the IShopItem shown in
 * the detail panel. SetData hands the product to the bonus, label, bag and duration child widgets.
 * It also sets the title, background and button text, and reopens the details when the tile is
 * selected. For a collection product that is bought but not yet collectible, the button counts
 * down each second to the next collection and then recomputes its text. Action either collects, or
 * starts a purchase and shows a loading overlay, and then closes the detail panel.
 */
using merc.core.payment;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models.payment;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.shop.item
{
    /// <summary>
    /// Class for item that should be displayed in shop as coins offer
    /// </summary>
    public class ShopItemCoins : MonoBehaviour, IShopItem
    {
        public Image highlightImage;
        public Text titleText;
        public Image background;
        public Button button;
        public Text buttonText;
        public ShopItemCoinsBonus bonus;
        public ShopItemCoinsLabel label;
        public ShopItemCoinsBag bag;
        public ShopItemCoinsDuration duration;
        public ShopItemCoinsLoading loading;

        public Sprite coinIcon;
        public Sprite bagSingleIcon;
        public Sprite bagMultiIcon;

        public GameObject loadingIndicator;

        /// <summary>
        /// Set by SetData and read by every other member, so SetData must run before the tile is
        /// clicked or refreshed.
        /// </summary>
        public ISealPaymentProductModel _product;

        /// <summary>
        /// Countdown to the next collection. Only one is kept, so each path that starts a new one
        /// cancels the old one first.
        /// </summary>
        private drataVio.core.TimerController.Timer _timer;

        private bool _selected;

        public void SetData(ISealPaymentProductModel product)
        {
            _product = product;

            // Drops the countdown from a previous product so its ticks cannot overwrite the new
            // button text.
            if (_timer != null)
            {
                drataVio.core.TimerController.DeregisterTimer(_timer);
                _timer = null;
            }

            titleText.text = product.GetProduct().GetTitle();
            bonus.SetData(_product);
            label.SetData(_product);
            bag.SetData(_product);
            duration.SetData(_product);
            SetupButtonText();
            button.interactable = true;

            // The background is picked from a shared table using the product's icon ID.
            background.sprite = scene.ResourceHolder.paymentBgCoinsNamed[_product.GetIconID()];

            if (_selected)
            {
                Shop.ShowDetails(this);
            }
        }

        /// <summary>
        /// Stops the countdown while the tile is hidden. A new one is only started through
        /// SetupButtonText.
        /// </summary>
        private void OnDisable()
        {
            if (_timer != null)
            {
                drataVio.core.TimerController.DeregisterTimer(_timer);
                _timer = null;
            }
        }

        /// <summary>
        /// There are three outcomes. A bought collection product that cannot be collected yet gets
        /// a countdown, and a bought one that can be collected gets COLLECT. Everything else,
        /// including an unbought collection product, shows the localized price.
        /// </summary>
        private void SetupButtonText()
        {
            if (_product.IsCollectionProduct())
            {
                PaymentProductCollectionModel productCollectionModel = _product.GetCollectionProduct();

                if (productCollectionModel.IsBought())
                {
                    // product is not collectible
                    if (!productCollectionModel.IsCollectible())
                    {
                        if (_timer != null)
                        {
                            drataVio.core.TimerController.DeregisterTimer(_timer);
                            _timer = null;
                        }

                        // Shows the remaining time at once. For example, a next collection 90
                        // seconds after ServerNow passes 90 to the formatter.
                        OnCollectSecondTick((productCollectionModel.dtNextCollection.Value - App.ServerNow).TotalSeconds);
                        // Ticks every second with the seconds left. At the end it calls
                        // OnCollectDone, which reruns this method so the text is rebuilt from the
                        // product's current state.
                        _timer = drataVio.core.TimerController.RegisterTimer(productCollectionModel.dtNextCollection.Value, OnCollectSecondTick, 1, OnCollectDone);
                    }
                    else
                    {
                        buttonText.text = drataVio.models.Models.i18n.Get("collect").ToUpper();
                    }
                    
                    return;
                }
            }

            buttonText.text = _product.GetLocalizedPrice();
        }

        private void OnCollectSecondTick(double totalSecondsTillEnd)
        {
            string temp = drataVio.core.Utilities.FormatTime(totalSecondsTillEnd);

            // Skips reassigning the text on ticks where the formatted time has not changed.
            if (temp != buttonText.text) buttonText.text = temp;
        }

        private void OnCollectDone()
        {
            SetupButtonText();
        }

        public bool HasAction()
        {
            return IsBuyable() || IsCollectible();
        }

        /// <summary>
        /// A collection product is buyable only until it has a purchase date. A product with an
        /// expiry is buyable while that moment is still after server time. Any other product is
        /// always buyable.
        /// </summary>
        private bool IsBuyable()
        {
            if (_product.IsCollectionProduct())
            {
                return _product.GetCollectionProduct().dtBought.HasValue == false;
            }

            if (_product.GetExpire().HasValue)
            {
                return (_product.GetExpire().Value - App.ServerNow).TotalSeconds > 0;
            }

            return true;
        }

        private bool IsCollectible()
        {
            return _product.IsCollectionProduct() && _product.GetCollectionProduct().IsCollectible();
        }

        /// <summary>
        /// Collecting takes priority over buying when both apply. In either case, and also when
        /// neither applies, the detail panel is closed.
        /// </summary>
        public void Action()
        {
            if (IsCollectible())
            {
                scene.audio.Sound.BUTTON.Play();
                new CollectCollection(new ActionButton(button), _product.GetProductID()).Run();
            }
            else if (IsBuyable())
            {
                scene.audio.Sound.BUTTON.Play();
                scene.GameController.instance.payment.PurchaseProduct(_product.GetProduct());
                // Shows the loading overlay, which hides itself after three seconds.
                loading.Show();
            }

            Shop.HideDetails();
        }

        /// <summary>
        /// Bag products use the multi-bag icon for more than one bag and the single-bag icon
        /// otherwise, including zero. Other products use the coin icon.
        /// </summary>
        public Sprite GetActionIcon()
        {
            if (_product.IsBagProduct())
            {
                return _product.GetBagProduct().bagNum > 1 ? bagMultiIcon : bagSingleIcon;
            }

            return coinIcon;
        }

        public string GetActionIconLabel()
        {
            if (_product.IsBagProduct())
            {
                // For three bags this reads "+ 3X".
                return "+ " + _product.GetBagProduct().bagNum + "X";
            }

            return string.Empty;
        }

        public string GetActionDescription()
        {
            return _product.GetProduct().GetDescription();
        }

        public string GetActionLabel()
        {
            return IsCollectible() ? drataVio.models.Models.i18n.Get("collect") : drataVio.models.Models.i18n.Get("buy");
        }

        public Color GetActionColor()
        {
            return IsCollectible() ? models.BraretiaColor.GOLD : models.BraretiaColor.GREEN;
        }
        public void Select()
        {
            _selected = true;
            highlightImage.SetActive(true);
        }

        public void Unselect()
        {
            _selected = false;
            highlightImage.SetActive(false);
        }

        /// <summary>
        /// A tile with nothing to buy or collect closes the panel instead of opening it.
        /// </summary>
        public void OnClick()
        {
            if (IsBuyable() || IsCollectible())
            {
                scene.audio.Sound.BUTTON.Play();
                Shop.ShowDetails(this);
            }
            else
            {
                Shop.HideDetails();
            }
        }

        public void Refresh()
        {
            if (_selected)
            {
                Shop.ShowDetails(this);
            }
        }

        public bool IsSelected()
        {
            return _selected;
        }
        

        public ISealPaymentProductModel GetModel()
        {
            return _product;
        }
    }
}
