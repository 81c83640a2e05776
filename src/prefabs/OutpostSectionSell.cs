/*
 * Sell panel for one trade ware. Refresh builds the sprite lookup once, then shows stock, current
 * price, deviation from the ware's average price and the boosted total sale value. The sell button
 * first checks money storage, then runs SellTradeWare and reports a partial sale if stock remains
 * afterwards.
 */
using System;
using System.Collections.Generic;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class OutpostSectionSell : AOutpostSection {
        public Text sellMessage;
        public Text stored;
        public Image resourceIcon;
        public Text price;
        public Text ratio;
        public Text total;
        public Image tendency;
        public Button btnSell;
        public Sprite[] resources;
        /// <summary>
        /// Maps sprite name to sprite. Names must equal the type keys, or the lookup in Refresh
        /// throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, Sprite> _resources;

        private void Init() {
            // Built only once; later refreshes reuse the map. With duplicate sprite names, the
            // last one wins.
            if (_resources != null) return;
            _resources = new Dictionary<string, Sprite>(resources.Length);
            foreach (Sprite resource in resources) _resources[resource.name] = resource;
        }

        public override void Refresh() {
            Init();
            int wares = Models.town.wares[_type];
            double p = Models.all.tradePrices[_type];
            // Relative deviation from the average price. A price of 12 against an average of 10
            // gives 0.2, shown as "+20.00%"; a price exactly at the average hides the ratio and
            // arrow.
            double r = p / Models.con.tradeWares[_type].average - 1;
            sellMessage.text = Models.i18n.Get("outpost.sell.message", "tradeWare", Models.i18n.Get("outpost.tradeWare." + _type, "num", wares.ToString("N0").Color(BraretiaColor.BLUE)));
            stored.text = wares.ToString("N0");
            resourceIcon.sprite = _resources[_type];
            price.text = Models.all.FormatTradePrice(_type);
            bool showRatio = true;
            if (r > 0) {
                ratio.text = "+" + r.ToString("P2");
                ratio.color = BraretiaColor.GREEN;
                tendency.color = BraretiaColor.GREEN;
                tendency.transform.localRotation = Quaternion.Euler(0, 0, 0);
            } else if (r < 0) {
                ratio.text = r.ToString("P2");
                ratio.color = BraretiaColor.RED;
                tendency.color = BraretiaColor.RED;
                // A 180-degree turn about the x axis flips the arrow to point down.
                tendency.transform.localRotation = Quaternion.Euler(180, 0, 0);
            } else {
                showRatio = false;
            }

            ratio.SetActive(showRatio);
            tendency.SetActive(showRatio);
            // The total is floored. For example, 7 wares × 12.5 × a boost of 1.1 = 96.25, shown as
            // "96".
            total.text = Math.Floor(wares * p * Models.user.GetSalesBoostFactor()).ToString("N0");
            btnSell.interactable = wares > 0;

            btnSell.SetActive(false);
            btnSell.SetActive();
        }

        public void OnSellButtonClick() {
            // Refuses the sale when current money plus the boosted price of a single unit reaches
            // the money cap. For example, money 990, price 10, factor 1 and cap 1000 is blocked.
            if (Models.town.wares.money + Models.all.tradePrices[_type] * Models.user.GetSalesBoostFactor() >= Models.town.maxWares.money) {
                Town.ShowStorageFull("money");
                return;
            }

            // Stock before the sale, kept so the callback can work out how much was sold.
            int old = Models.town.wares[_type];
            new SellTradeWare(new ActionButton(btnSell), _type).Run(a => {
                Sound.TRANSFER_WARES.Play();
                int wares = Models.town.wares[_type];
                // Stock left after the sale means only part was sold; the message gets the sold
                // amount and the starting stock. For example, 50 before and 20 left reports 30 of
                // 50.
                if (wares > 0) ShowStorageFullMessage(old - wares, old);
            });
        }

        private void ShowStorageFullMessage(int wares, int maxWares) {
            Dialog.Ok(
                Models.i18n.Get("town.storage.full.title"),
                Models.i18n.Get("outpost.sell.partial",
                    "wares", wares.ToString("N0"),
                    "maxWares", maxWares.ToString("N0"),
                    "wareType", Models.i18n.Get(_type),
                    "depotType", Models.i18n.Get("building.moneyDepot.name")
                )
            );
        }
    }
}
