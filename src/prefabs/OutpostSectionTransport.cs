/*
 * Shows and drives the transport panel for one ware type at an outpost. Refresh looks up the
 * depot, transport and shop building keys for the section's _type. It then fills the message,
 * progress line, direction arrows, incident overlays and main button from the model's transport
 * record. In any state other than loading, unloading or blocked, a one-second timer calls
 * ProgressTick to update the countdown, the coin price and whether a video-ad offer replaces the
 * button. OnButtonClick checks the same transport states to start, unload or buy completion of the
 * transport.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using static drataVio.models.Map;
using static drataVio.models.User;
using scene;
using scene.audio;
using scene.ui;
using System;
using UnityEngine;
using UnityEngine.UI;

using Constants = drataVio.models.Constants;

namespace prefabs {
    using core.unityAds;
    using drataVio;
    using models;

    public class OutpostSectionTransport : AOutpostSection {

        public Text transportMessage;
        public Image outpostState;
        public Text progressText;
        public Image progressBg;
        public GameObject toDistrict;
        public GameObject toOutpost;
        public Button button;
        public Text buttonCaption, theSmallButtonCaption;
        public GameObject videoAdsContainer;
        public Button videoAdsButton;
        public GameObject roadblockOverlay;
        public GameObject razziaOverlay;
        public GameObject patrolOverlay;

        /// <summary>
        /// Countdown registration kept so it can be deregistered before a new one is made or when
        /// the panel is disabled; otherwise an old timer would keep writing into the texts.
        /// </summary>
        TimerController.Timer _timer;
        /// <summary>
        /// Building keys derived from _type in Refresh; SetMessageText, AdjustButton and
        /// OnButtonClick read them, so Refresh must run before those.
        /// </summary>
        string _depot;
        string _transport;
        string _shop;

        /// <summary>
        /// Stops the countdown so no ticks update a hidden panel.
        /// </summary>
        private void OnDisable() {
            ClearTimer();
        }

        /// <summary>
        /// Order matters. The keys are set first because the helpers read them. AdjustButton runs
        /// after SetProgress because SetProgress's first ProgressTick may already swap in the
        /// video-ad container. AdjustButton resets that choice and decides it again. In the moving
        /// state AdjustButton sets no caption, so the caption written by ProgressTick stays.
        /// </summary>
        public override void Refresh() {
            _depot = Constants.Outpost.WARETYPE_TO_DEPOT[_type];
            _transport = Constants.Outpost.WARETYPE_TO_TRANSPORT[_type];
            _shop = Constants.Outpost.WARETYPE_TO_SHOP[_type];

            var transport = Models.map.transports[_type];
            outpostState.sprite = ResourceHolder.mapImagesNamed[transport.outpostID];
            SetMessageText(transport);
            SetProgress(transport);
            SetDirection(transport);
            AdjustStatus(transport);
            AdjustButton(transport);
        }

        /// <summary>
        /// Before the transport has an end time, the amount shown is what it could carry: depot 500
        /// wares with capacity 300 shows 300. Once dtEnd is set, the loaded amount is shown
        /// instead. The message key is picked by transport.status.
        /// </summary>
        private void SetMessageText(Transport transport) {
            var wares = Models.town.buildings[_depot].wares;
            var capacity = Models.town.buildings[_transport].primaryEffect;
            var amount = Mathf.Min(wares, capacity);
            if (transport.dtEnd.HasValue) amount = transport.amount;
            var outpostName = Models.con.outposts[transport.outpostID].name;
            transportMessage.text = Models.i18n.Get("outpost.transport.message." + transport.status,
                "tradeWare", Models.i18n.Get("outpost.tradeWare." + _type, "num", amount.ToString("N0").Color(BraretiaColor.BLUE)),
                "targetBuilding", Models.i18n.Get("outpost.targetBuilding." + _type, "building", Models.town.buildings[_shop].GetName().Color(BraretiaColor.GREEN)),
                "state", outpostName.Color(BraretiaColor.BLUE)
            );
        }

        void ClearTimer() {
            if (_timer != null) {
                TimerController.DeregisterTimer(_timer);
                _timer = null;
            }
        }

        /// <summary>
        /// Any running countdown is dropped first, so only the branch taken below can register a
        /// new one. In the final branch, dtEnd must have a value.
        /// </summary>
        private void SetProgress(Transport transport) {
            ClearTimer();

            if (transport.IsMoving()) {
                progressBg.color = BraretiaColor.BLUE;
                progressText.fontStyle = FontStyle.Bold;
            } else {
                progressBg.color = BraretiaColor.HIDDEN;
                progressText.fontStyle = FontStyle.Normal;
            }

            if (transport.IsLoading()) {
                // Loading shows the longest trip: the outpost's base duration scaled by the user's
                // transport speed factor.
                var dur = Models.con.outposts[transport.outpostID].duration * Models.user.GetTransportSpeedFactor();
                progressText.text = Models.i18n.Get("outpost.transport.progress.maxDuration", "duration", Utilities.FormatTime(dur));
            } else if (transport.IsUnloading()) {
                progressText.text = Models.i18n.Get("outpost.tradeWare." + _type, "num", transport.amount.ToString("N0"));
            } else if (transport.IsBlocked()) {
                // A blocked transport shows a frozen remainder with no timer: dtEnd 12:10 and
                // blocked at 12:04 gives 360 seconds.
                var remaining = (transport.dtEnd.Value - transport.dtBlocked.Value).TotalSeconds;
                ProgressTick(remaining);
            } else {
                // A live countdown is measured against server time. It ticks once at once so the
                // text is right before the first timer call.
                var remaining = (transport.dtEnd.Value - App.ServerNow).TotalSeconds;
                ProgressTick(remaining);
                _timer = TimerController.RegisterTimer(transport.dtEnd.Value, ProgressTick, 1);
            }
        }

        /// <summary>
        /// The text is only reassigned when the formatted value changes. The coin price and the
        /// ad-or-button choice are recomputed from the same remaining seconds on every tick.
        /// </summary>
        void ProgressTick(double remaining) {
            var formattedTime = Utilities.FormatTime(remaining);
            if (formattedTime != progressText.text) progressText.text = formattedTime;

            var coins = BuyAndStart.GetCoinsForTime(remaining);
            buttonCaption.text = Models.i18n.Get("outpost.transport.complete", "coins", coins);
            theSmallButtonCaption.text = coins.ToString("N0") + " " + Models.i18n.Get("coin");

            if (VideoReward.IsAvailableInTime(VideoReward.Type.FinishTransport, remaining)) {
                ShowVideoAds();
            } else {
                videoAdsContainer.SetActive(false);
                button.SetActive(true);
            }
        }

        /// <summary>
        /// Listeners are cleared before adding one because ProgressTick may call this every second;
        /// without clearing, handlers would pile up. A finished video refreshes the whole section.
        /// </summary>
        private void ShowVideoAds() {
            videoAdsButton.onClick.RemoveAllListeners();
            videoAdsButton.onClick.AddListener(() => {
                VideoReward.PlayForFinishTransport(videoAdsButton, _type, () => Refresh());
            });
            videoAdsContainer.SetActive(true);
            button.SetActive(false);
        }

        /// <summary>
        /// The two arrows are set independently, so both can be off in states that are neither
        /// active nor return.
        /// </summary>
        private void SetDirection(Transport transport) {
            toDistrict.SetActive(transport.IsActive());
            toOutpost.SetActive(transport.IsReturn());
        }

        /// <summary>
        /// All overlays are reset, then at most one is shown, in priority order: roadblock, then
        /// razzia, then patrol.
        /// </summary>
        private void AdjustStatus(Transport transport) {
            roadblockOverlay.SetActive(false);
            razziaOverlay.SetActive(false);
			patrolOverlay.SetActive(false);
            if (transport.IsBlocked()) {
                roadblockOverlay.SetActive(true);
            } else if (transport.HasPoliceIncident("razzia")) {
                razziaOverlay.SetActive(true);
            } else if (transport.HasPoliceIncident("patrol")) {
                patrolOverlay.SetActive(true);
            }
        }

        /// <summary>
        /// Visibility is reset to the plain button first. While loading, the button is enabled only
        /// if the transport building has a level above 0 and the depot holds wares, and never while
        /// the outpost is being robbed. Unloading needs a positive amount. Blocked is always
        /// disabled.
        /// </summary>
        private void AdjustButton(Transport transport) {
            videoAdsContainer.SetActive(false);
            button.SetActive(true);

            if (transport.IsLoading()) {
                if (transport.IsOutpostBeingRobbed()) {
                    button.image.color = BraretiaColor.WHITE_A64;
                    buttonCaption.text = Models.i18n.Get("outpost.transport.start");
                    button.interactable = false;
                } else {
                    button.image.color = BraretiaColor.GREEN;
                    buttonCaption.text = Models.i18n.Get("outpost.transport.start");
                    button.interactable = Models.town.buildings[_transport].level > 0 && Models.town.buildings[_depot].wares > 0;
                }
            } else if (transport.IsUnloading()) {
                button.image.color = BraretiaColor.GREEN;
                buttonCaption.text = Models.i18n.Get("outpost.transport.unload");
                button.interactable = transport.amount > 0;
            } else if (transport.IsBlocked()) {
                button.image.color = BraretiaColor.WHITE_A64;
                buttonCaption.text = Models.i18n.Get("outpost.transport.blocked");
                button.interactable = false;
            } else if (transport.IsMoving()) {
                var remaining = (transport.dtEnd.Value - App.ServerNow).TotalSeconds;
                // The video offer is only considered while time remains. Otherwise the gold button
                // is enabled only for a positive remainder.
                if (remaining > 0 && VideoReward.IsAvailableInTime(VideoReward.Type.FinishTransport, remaining)) {
                    ShowVideoAds();
                } else {
                    button.interactable = remaining > 0;
                    button.image.color = BraretiaColor.GOLD;
                }
            }
        }

        /// <summary>
        /// The transport is read fresh from the model rather than taken from the last Refresh.
        /// </summary>
        public void OnButtonClick() {
            var transport = Models.map.transports[_type];
            if (transport.IsLoading()) {
                Sound.BUTTON.Play();
                new StartTransport(new ActionButton(button), _type).Run();
            } else if (transport.IsUnloading()) {
                var prevWares = Models.town.wares[_type];
                // If storage is already at its maximum, only a dialog is shown and no unload is
                // sent.
                if (prevWares >= Models.town.maxWares[_type]) {
                    Dialog.Ok(Models.i18n.Get("town.storage.full.title"), Models.i18n.Get("town.storage.full.text", "resourcename", Models.i18n.Get(_type)));
                    return;
                }

                // prevWares and toUnload are kept from before the action, so that the callback can
                // compute how much was actually stored. If 100 of 300 fit and 200 stay on the
                // transport, the message reports 100 of 300.
                var toUnload = transport.amount;
                new UnloadTransport(_type).Run((a) => {
                    Sound.TRANSFER_WARES.Play();
                    if (Models.map.transports[_type].amount > 0) { //if cannot store all transport
                        ShowStorageFullMessage(Models.town.wares[_type] - prevWares, toUnload, _type);
                    }
                });
            } else if (transport.IsMoving()) {
                // The price is recomputed at click time, so it matches the remaining seconds at
                // that moment and not the last tick.
                var remaining = (transport.dtEnd.Value - App.ServerNow).TotalSeconds;
                var coins = BuyAndStart.GetCoinsForTime(remaining);
                Dialog.ConfirmBuy<DefaultResult>(coins, new FinishTransport(new ActionButton(button), transport, coins));
            }
        }

        /// <summary>
        /// The incident is also cleared on the model, so the next Refresh, which checks
        /// HasPoliceIncident, does not show the overlay again.
        /// </summary>
        public void OnRazziaIconClick() {
            razziaOverlay.SetActive(false);
            Models.map.transports[_type].ClearPoliceIncident("razzia");
        }

        public void OnPatrolIconClick() {
            patrolOverlay.SetActive(false);
            Models.map.transports[_type].ClearPoliceIncident("patrol");
        }

        /// <summary>
        /// Static so other code can show the same dialog. OnButtonClick passes the stored
        /// difference as wares and the transported amount as maxWares. The depot name comes from
        /// the ware type's shop building key.
        /// </summary>
        public static void ShowStorageFullMessage(int wares, int maxWares, string wareType) {
            Dialog.Ok(Models.i18n.Get("town.storage.full.title"), Models.i18n.Get("outpost.unload.partial",
                "wares", wares.ToString("N0"), "maxWares", maxWares.ToString("N0"), "wareType", Models.i18n.Get(wareType),
                "depotType", Models.i18n.Get("building." + Constants.Outpost.WARETYPE_TO_SHOP[wareType] + ".name")));
        }
    }
}
