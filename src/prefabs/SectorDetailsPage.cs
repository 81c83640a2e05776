/*
 * Details page for a map sector held by the regional NPC. It shows the defending units, the five
 * loot resources, the region's name and shield, and options to change the opponent. SetData stores
 * the sector ID, and each Map.Changed re-reads that sector and redraws. A liberated sector closes
 * the page with an error; an active battle switches to the battle view. Changing the opponent
 * costs coins, or a rewarded video can be watched when available. Both options appear only while
 * the sector allows switching.
 */
using battle;
using core.unityAds;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using static drataVio.models.Map;
using drataVio.models.profiles;
using drataVio.town;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class SectorDetailsPage : Page {
        [Header("Resources")]
        public ResourceEntity money;

        public ResourceEntity silver;
        public ResourceEntity cloth;
        public ResourceEntity amber;
        public ResourceEntity iron;


        [Header("Content")]
        public Text txtUnitNum;

        public UnitImage[] unitImages;
        public Text opponentName;
        public Image npcShield;


        [Header("ChangeOpponent")]
        public Button btnChangeOpponent;

        public GameObject btnChangeOpponentDisabled;


        [Header("Video Ads")]
        public GameObject adsContainer;

        public Button adsChangeButton;
        public Button adsFreeChangeButton;


        private int _sectorID;
        private Sector _sector;

        #region UnityLifetime

        private void Awake() {
            adsChangeButton.onClick.AddListener(OnChangeOpponentClick);
        }

        void OnEnable() {
            Map.Changed += OnMapChanged;
        }

        void OnDisable() {
            Map.Changed -= OnMapChanged;
        }

        #endregion

        /// <summary>
        /// Only stores the ID. The page is drawn when OnMapChanged runs.
        /// </summary>
        public void SetData(int sectorID) {
            _sectorID = sectorID;
        }

        public void OnMapChanged() {
            _sector = Models.map.sectors[_sectorID];

            // A sector that is already freed cannot be attacked, so the page closes.
            if (_sector.isLiberated) {
                Dialog.Error(Models.i18n.Get("townMap.alreadyLiberated"));
                Close();
                return;
            }

            if (_sector.IsBattleActive()) {
                Controllers.battle.ShowBattlePlay(_sector.GetActiveBattle().battleID);
                return;
            }

            int count = UnitImage.SetAvailability(unitImages, _sector.units);
            txtUnitNum.text = count.ToString("N0");

            var loot = _sector.GetSectorLoot();
            money.SetValue(loot.money, true);
            silver.SetValue(loot.silver, true);
            cloth.SetValue(loot.cloth, true);
            amber.SetValue(loot.amber, true);
            iron.SetValue(loot.iron, true);

            // The region name comes from the key "map.region." plus the user's iteration, e.g.
            // iteration 2 uses "map.region.2".
            opponentName.text = Models.i18n.Get("pvp.opponent", "name", Models.i18n.Get("map.region." + Models.user.iteration)) + " (NPC)";
            // The shield sprite is looked up by the same iteration that picks the region name.
            npcShield.sprite = ResourceHolder.npcShieldNamed[Models.user.iteration];

            bool selectable = _sector.MaySwitchOpponent();
            // When switching is not allowed, the button stops responding and the disabled overlay
            // is shown over it.
            btnChangeOpponent.interactable = selectable;
            btnChangeOpponentDisabled.SetActive(!selectable);

            // Ads require both that switching is allowed and that a video is available. Otherwise
            // the normal button stays visible.
            bool showAds = selectable && VideoReward.IsAvailable(VideoReward.Type.PvpOpponent);

            btnChangeOpponent.SetActive(!showAds);
            adsContainer.SetActive(showAds);

            // Cleared on every redraw so earlier handlers don't stack.
            adsFreeChangeButton.onClick.RemoveAllListeners();

            if (!showAds) {
                return;
            }

            adsFreeChangeButton.onClick.AddListener(() => {
                // OnMapChanged is passed as the completion callback, so the page redraws after the
                // video.
                VideoReward.PlayForPveOpponent(adsFreeChangeButton, _sectorID, OnMapChanged);
            });
        }

        public void OnStartBattleClick() {
            // The regional NPC chosen by the user's iteration is the opponent, with the "default"
            // skin.
            var battleTarget = new BattleTargetModel(
                    _sector.sectorID,
                    NpcProfile.Regional(Models.user.iteration),
                    _sector.units,
                    _sector.positions,
                    "default"
            );
            scene.transitions.Transitions.FadeTo(new NpcTownController.BattleStartState(battleTarget));
        }

        public void OnChangeOpponentClick() {
            Sound.BUTTON.Play();

            // The opponent change is bought for sectorChangeCoins after confirmation.
            Dialog.ConfirmBuy(
                    Models.con.game.sectorChangeCoins,
                    new ChangeOpponent(new ActionButton(btnChangeOpponent), _sectorID),
                    Models.i18n.Get("map.change.title"),
                    Models.i18n.Get("map.change.text", "coins", Models.con.game.sectorChangeCoins.ToString("N0"))
            );
        }

        public override string GetTitle() {
            return Models.i18n.Get("liberateSectorTitle");
        }
    }
}
