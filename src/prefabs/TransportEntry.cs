/*
 * One row of the transport history list. SetData caches the entry's result and ware type, then
 * sets the result icon, amount, ware icon, message, date and outpost image. The result string
 * drives every visual choice.
 */
using UnityEngine;
using UnityEngine.UI;

using Constants = drataVio.models.Constants;

namespace prefabs {
    using drataVio.core;
    using drataVio.core.actions;
    using drataVio.models;
    using models;
    using scene;

    public class TransportEntry : InfiniteScroller<GetTransports.TransportEntry>.Entry {
        /// <summary>
        /// Arrival and return icons are mirrored by a 180° turn around the Y axis; all other
        /// results use no rotation.
        /// </summary>
        static readonly Quaternion _rotated = Quaternion.Euler(0f, 180f, 0f);
        static readonly Quaternion _nonRotated = Quaternion.identity;

        public Image resultIcon;
        public Text resultText;
        public Text amount;
        public Image wareIcon;
        public Text dt;
        public Image stateIcon;
        public Sprite returnIcon;
        public Sprite razziaIcon;
        public Sprite patrolIcon;
        public Sprite blockIcon;
        public Sprite robberyIcon;

        GetTransports.TransportEntry _data;
        string _result;
        string _wareType;

        public override void SetData(GetTransports.TransportEntry data) {
            _data = data;
            _result = _data.result;
            _wareType = _data.wareType;
            SetResultIcon();
            SetAmount();
            SetWareIcon();
            SetMessage();
            SetDate();
            SetStateIcon();
        }

        private void SetResultIcon() {
            if (_result == "arrival") {
                // Arrival uses the ware's transport building art, unload uses its depot art.
                resultIcon.sprite = ResourceHolder.buildingGoldNamed[Constants.Outpost.WARETYPE_TO_TRANSPORT[_wareType]];
            } else if (_result == "unload") {
                resultIcon.sprite = ResourceHolder.buildingGoldNamed[Constants.Outpost.WARETYPE_TO_DEPOT[_wareType]];
            } else if (_result == "return") {
                resultIcon.sprite = returnIcon;
            } else if (_result == "block" || _result == "unblock") {
                resultIcon.sprite = blockIcon;
            } else if (_result == "robbery") {
                resultIcon.sprite = robberyIcon;
            } else {
                // Every result not matched above, other than patrol, gets the razzia icon.
                resultIcon.sprite = _result == "patrol" ? patrolIcon : razziaIcon;
            }
            resultIcon.transform.rotation = (_result == "arrival" || _result == "return") ? _rotated : _nonRotated;
        }

        private void SetAmount() {
            // Losses and blocks are red, but only razzia, patrol and robbery get a minus sign: a
            // robbery of 120 shows "-120" in red, a block of 120 shows "120" in red.
            amount.color = (_result == "razzia" || _result == "patrol" || _result == "block" || _result == "robbery") ? BraretiaColor.RED : BraretiaColor.WHITE;
            amount.text = (_result == "razzia" || _result == "patrol" || _result == "robbery" ? "-" : "") + _data.amount;
        }

        private void SetMessage() {
            resultText.text = Models.i18n.Get("outpost.list.result." + _result);
        }

        private void SetDate() {
            // The entry time is converted to local time before formatting.
            dt.text = Utilities.GetNaturalTime(_data.dt.ToLocalTime(), true);
        }

        private void SetWareIcon() {
            wareIcon.sprite = ResourceHolder.resourcesGoldNamed[_wareType];
        }

        private void SetStateIcon() {
            // Razzia rows, and wares with no current transport, use map image 0. Otherwise the
            // image follows the outpost of the ware's current transport, not one stored in the
            // entry.
            if (_result == "razzia" || !Models.map.transports.ContainsKey(_wareType)) {
                stateIcon.sprite = ResourceHolder.mapImagesNamed[0];
            } else {
                stateIcon.sprite = ResourceHolder.mapImagesNamed[Models.map.transports[_wareType].outpostID];
            }
        }
    }
}
