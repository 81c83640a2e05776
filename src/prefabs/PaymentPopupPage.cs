/*
 * Popup that lists purchasable coin products. Each AddProduct call instantiates a product entry
 * under the container and keeps it in a dictionary under its product ID.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using drataVio.core;
using drataVio.models;

namespace prefabs {

    public class PaymentPopupPage : MonoBehaviour {

        public GameObject productPrefab;
        public GameObject productContainer;

        public Text valueUserID;
        public Text valueUsername;
        public Text valueCountry;
        public Text valueCurrency;
        public Text valueCoins;
        public Image imgFlag;

        private Dictionary<string, PaymentProduct> products = new Dictionary<string, PaymentProduct>();

        private void Start() {
            SetPlayerInfo();
        }

        public void SetPlayerInfo() {

            // user id
            this.valueUserID.text = "todo";

            // user name
            this.valueUsername.text = "todo";

            // registration country
            this.valueCountry.text = "todo";
            
            // currency used for reg
            this.valueCurrency.text = "todo";

            // user current coins
            this.valueCoins.text = "todo";

        }

        public void AddProduct(string productID) {

            // Instantiates the prefab under the container, sets its ID, and switches on its hot
            // marker.
            PaymentProduct pp = productContainer.AddInstance<PaymentProduct>(productPrefab);
            pp.productID = productID;

            pp.hotView.SetActive(true);

            // Dictionary.Add throws an ArgumentException for a product ID that is already listed,
            // so each ID can be added only once.
            products.Add(pp.productID, pp);

        }
    }
}
