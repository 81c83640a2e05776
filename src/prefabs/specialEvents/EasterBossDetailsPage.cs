/*
 * Easter boss sector details page. SetData only stores a sector; the fields are filled on
 * Map.Changed, which reloads the Easter boss sector. If no sector is left, an error dialog appears
 * and the page closes. If a battle is active, the battle view opens instead. Otherwise it shows
 * the total unit count, progress state and loot money. The start-battle click only plays a sound.
 */
using System.Linq;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.types;
using scene;
using scene.audio;
using static scene.Controllers;
using UnityEngine.UI;

namespace prefabs.specialEvents
{
    public class EasterBossDetailsPage : Page
    {
        public ResourceEntity money;
        public Button btnStartBattle;
        public Text txtUnitNum;
        public Slider progress;
        public Text progressText;

        private Map.BossSector _sector;

        public void SetData(Map.BossSector sector)
        {
            _sector = sector;
        }

        private void OnEnable()
        {
            Map.Changed += OnMapChanged;
        }

        private void OnDisable()
        {
            Map.Changed -= OnMapChanged;
        }

        public void OnMapChanged()
        {
            // Replaces whatever SetData stored with the map's current sector.
            _sector = Models.map.GetEasterBossSector();
            
            if (_sector == null)
            {
                Dialog.Ok(Models.i18n.Get("error"), Models.i18n.Get("easterMap.alreadyLiberated"));
                Close();
                return;
            }
            
            // With an active battle the fields are left untouched and the battle view takes over.
            if (_sector.IsBattleActive())
            {
                scene.Controllers.battle.ShowBattlePlay(_sector.GetActiveBattle().battleID);
                return;
            }
            
            // Sums the counts of all unit entries. For example, counts of 10 and 25 show "35".
            txtUnitNum.text = _sector.units.Values.Sum().ToString("N0");
            progress.value = _sector.state;
            // state is shown directly as a percentage.
            progressText.text = _sector.state + "%";

            Ware loot = _sector.GetSectorLoot();
            money.SetValue(loot.money, true);
        }

        public void OnStartBattleClick()
        {
            Sound.BUTTON.Play();
        }
        
        public override string GetTitle()
        {
            return Models.i18n.Get("easterEvent.bossSector.title");
        }
    }
}
