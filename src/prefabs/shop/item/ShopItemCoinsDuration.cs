/*
 * Shows how long a collection product lasts and hides itself for any other product. Before
 * purchase, the vertical layout shows the full duration in days. After purchase, the horizontal
 * layout shows the days left instead.
 */
using merc.core.payment;
using drataVio.models.payment;
using models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.shop.item
{
    public class ShopItemCoinsDuration : MonoBehaviour
    {
        public GameObject verticalContainer;
        public Text verticalText;
        public Text verticalLabel;
        public GameObject horizontalContainer;
        public Text horizontalText;
        public Text horizontalLabel;

        public void SetData(ISealPaymentProductModel product)
        {
            if (product.IsCollectionProduct() == false)
            {
                gameObject.SetActive(false);
                return;
            }

            PaymentProductCollectionModel collectionModel = product.GetCollectionProduct();

            if (collectionModel.dtBought.HasValue)
            {
                verticalContainer.SetActive(false);

                horizontalContainer.SetActive(true);
                horizontalText.text = collectionModel.GetDaysLeft().ToString("N0");
                horizontalLabel.text = drataVio.models.Models.i18n.Get("daysLeft").ToUpper();
            }
            else
            {
                horizontalContainer.SetActive(false);

                verticalContainer.SetActive(true);
                // duration is in seconds, so 259200 becomes 3 days. N0 shows the day count as a
                // whole number.
                verticalText.text = System.TimeSpan.FromSeconds(collectionModel.duration).TotalDays.ToString("N0");
                verticalLabel.text = drataVio.models.Models.i18n.Get("days").ToUpper();
            }

            gameObject.SetActive(true);
        }
    }
}
