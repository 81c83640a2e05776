/*
 * Shows a product's bonus percent badge, such as "5%", only when the bonus reaches
 * BONUS_DISPLAY_PERCENT. A bonus of 4 still sets the text but keeps the badge hidden.
 */
using merc.core.payment;
using drataVio.models.payment;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.shop.item
{
    public class ShopItemCoinsBonus : MonoBehaviour
    {
        public const int BONUS_DISPLAY_PERCENT = 5;
        public Text bonusText;

        public void SetData(ISealPaymentProductModel product)
        {
            bonusText.text = product.GetBonus() + "%";
            gameObject.SetActive(product.GetBonus() >= BONUS_DISPLAY_PERCENT);
        }
    }
}
