/*
 * Holds the UI references for one product entry, plus the product ID that
 * PaymentPopupPage.AddProduct sets.
 */
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {

    public class PaymentProduct : MonoBehaviour {

        public Text valueCoinGain;
        public Text valueCoinInfo;
        public Text valuePrice;
        public Text valueDiscount;
        public Text valueDiscountInfo;
        public GameObject hotView;
        public GameObject discountView;
        public Sprite[] coinStacks;
        public Image imgCoinStack;

        public string productID;
    }
}
