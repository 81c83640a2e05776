/*
 * Details page for an outpost sector, showing its defending units, its money loot and a countdown
 * to when the sector ends. SetData stores the sector, and every Map.Changed swaps in the fresh
 * sector with the same ID before redrawing. If the sector is gone, the page shows an error and
 * closes. If a battle on it is active, the battle view is shown instead. A single countdown timer
 * is re-registered on each redraw and removed on disable. When it ends, the window hides.
 */
using System.Linq;
using battle;
using drataVio;
using drataVio.core;
using drataVio.models;
using static drataVio.models.Map;
using drataVio.models.profiles;
using drataVio.town;
using scene;
using scene.audio;
using scene.transitions;
using TimerController = drataVio.core.TimerController;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class OutpostDetailsPage : Page {
        public ResourceEntity money;
        public Text countdown;

        
        public Text _txtUnitNum;
        public UnitImage[] unitImages;

        private OutpostSector _sector;
        private TimerController.Timer _timer;


        /// <summary>
        /// Must be called before Map.Changed fires, since OnMapChanged reads the stored sector's
        /// ID.
        /// </summary>
        public void SetData(OutpostSector sector) {
            _sector = sector;
        }

        void OnEnable() {
            Map.Changed += OnMapChanged;
        }

        void OnDisable() {
            Map.Changed -= OnMapChanged;

            if (_timer != null) {
                TimerController.DeregisterTimer(_timer);
                _timer = null;
            }
        }

        public void OnMapChanged() {
            // A sector missing from the new list yields null, which the next check treats as
            // already liberated.
            _sector = Models.map.outpostSectors.FirstOrDefault(v => v.sectorID == _sector.sectorID);

            if (_sector == null) {
                Dialog.Error(Models.i18n.Get("outpostSector.alreadyLiberated"));
                Close();
                return;
            }

            if (_sector.IsBattleActive()) {
                Controllers.battle.ShowBattlePlay(_sector.GetActiveBattle().battleID);
                return;
            }

            int count = UnitImage.SetAvailability(unitImages, _sector.units);
            _txtUnitNum.text = count.ToString("N0");

            var loot = _sector.GetSectorLoot();
            money.SetValue(loot.money, true);

            // Removes the previous timer so redraws don't leave several countdowns updating the
            // same text.
            if (_timer != null) {
                TimerController.DeregisterTimer(_timer);
                _timer = null;
            }

            // Sets the text immediately so it is not blank until the first tick.
            countdown.text = (_sector.dtEnd - App.ServerNow).FormatTime();

            _timer = TimerController.RegisterTimer(_sector.dtEnd, OnCountdownTick, 1, OnCountdownEnd);
        }

        private void OnCountdownTick(double remaining) {
            countdown.text = remaining.FormatTime();
        }

        private void OnCountdownEnd() {
            Window.Hide();
        }

        public void OnStartBattleClick() {
            Sound.BUTTON.Play();


            // Outposts are always fought against the Harald NPC profile with the "default" skin.
            var battleTarget = new BattleTargetModel(
                    _sector.sectorID,
                    NpcProfile.Harald(),
                    _sector.units,
                    _sector.positions,
                    "default"
            );
            Transitions.FadeTo(new OutpostTownController.BattleStartState(battleTarget));
        }

        public override string GetTitle() {
            return Models.i18n.Get("outpostSector.title");
        }
    }
}
