/*
 * Details page for the Christmas boss sector that refreshes whenever the map changes while
 * enabled. It closes itself once the sector is gone and switches to the battle view while a battle
 * is active.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.types;
using Ware = drataVio.models.types.Ware;

using Debug = drataVio.core.Logger;

namespace prefabs.specialEvents {
  public class XmasBossDetailsPage : Page {
    public ResourceEntity money;
    public Button btnStartBattle;
    public Text txtUnitNum;
    public Slider progress;
    public Text progressText;

    private Map.BossSector _sector;

    public void SetData(Map.BossSector sector) {
      _sector = sector;
    }

    void OnEnable() {
      ChangeEventSource<Map>.Changed += OnMapChanged;
    }

    void OnDisable() {
      ChangeEventSource<Map>.Changed -= OnMapChanged;
    }

    public void OnMapChanged() {
      // Every map change replaces the sector given to SetData with a fresh lookup.
      _sector = Models.map.GetXmasBossSector();
      // boss got defeated
      if(_sector == null) {
        Dialog.Ok(Models.i18n.Get("error"), Models.i18n.Get("xmasMap.alreadyLiberated"));
        Close();
        return;
      }

      // can not perform actions if boss defeat is in progress
      if(_sector.IsBattleActive()) {
        scene.Controllers.battle.ShowBattlePlay(_sector.GetActiveBattle().battleID);
        return;
      }

      // Sums the unit counts and formats them with group separators; in en-US, 1200 and 300 show
      // as 1,500.
      txtUnitNum.text = _sector.units.Values.Sum().ToString("N0");
      // state serves as both the slider value and a percent label, so 40 shows 40%.
      progress.value = _sector.state;
      progressText.text = _sector.state + "%";

      Ware loot = _sector.GetSectorLoot();
      money.SetValue(loot.money, true);
    }

    public void OnStartBattleClick() {
      scene.audio.Sound.BUTTON.Play();
    }

    public override string GetTitle() {
      return Models.i18n.Get("XmasEvent.bossSector.title");
    }
  }
}
