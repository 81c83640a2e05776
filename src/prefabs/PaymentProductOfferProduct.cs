/*
 * Renders one purchasable coin product: a title with the coin count, the bonus and bag subviews,
 * the localized price, and background art chosen by the product's icon id.
 */
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;
using merc.core.payment;
using prefabs.shop.item;

namespace prefabs {
	using models;
	using scene;

	public class PaymentProductOfferProduct : MonoBehaviour {
        public Text titleText;
        public Image background;
        public Image buttonBackground;
        public Text buttonText;
        public ShopItemCoinsBonus bonus;
        public ShopItemCoinsBag bag;
        public Sprite coinIcon;
        public Sprite bagSingleIcon;
        public Sprite bagMultiIcon;

        /// <summary>
        /// Holds the last product passed to SetData.
        /// </summary>
        public ISealPaymentProductModel _product;

        public void SetData(ISealPaymentProductModel product) {
            _product = product;

            titleText.text = Models.i18n.Get("coin_value", "coins", _product.GetCoins());

            bonus.SetData(_product);
            bag.SetData(_product);
            buttonText.text = _product.GetLocalizedPrice();
            buttonBackground.color = BraretiaColor.WHITE;
            // The product's icon id must be a key of paymentBgCoinsNamed.
            background.sprite = ResourceHolder.paymentBgCoinsNamed[_product.GetIconID()];
        }
    }
}
