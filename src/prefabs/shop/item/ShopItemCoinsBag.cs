/*
 * Shows the bag badge on a coin tile. It stays hidden unless the product is a bag product with at
 * least one bag; otherwise it shows the count and picks the single or multi bag graphic.
 */
using merc.core.payment;
using drataVio.models.payment;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.shop.item
{
    public class ShopItemCoinsBag : MonoBehaviour
    {
        public GameObject bagSingle;
        public GameObject bagMulti;
        public Text valueText;

        public void SetData(ISealPaymentProductModel product)
        {
            if (product.IsBagProduct() == false)
            {
                gameObject.SetActive(false);
                return;
            }

            PaymentProductWithBagsModel bagProduct = product.GetBagProduct();

            if (bagProduct.bagNum == 0)
            {
                gameObject.SetActive(false);
                return;
            }

            // For example, bagNum 3 gives "+ 3X", turns the multi graphic on and turns the single
            // one off.
            valueText.text = string.Format("+ {0}X", bagProduct.bagNum);

            bagMulti.SetActive(bagProduct.bagNum > 1);
            bagSingle.SetActive(bagProduct.bagNum == 1);

            gameObject.SetActive(true);
        }
    }
}
