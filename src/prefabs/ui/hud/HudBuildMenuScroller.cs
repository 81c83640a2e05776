/*
 * Fills the build menu scroller with the buildings that can still be upgraded, in a fixed order.
 * It also sets a badge showing how many buildings have a next step. Both are rebuilt on every
 * Town.Changed while the component is enabled.
 */
#region

using System;
using System.Linq;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace prefabs.ui.hud {
  public class HudBuildMenuScroller : InfiniteScroller<Town.Building> {
    /// <summary>
    /// Sets the display order of the scroller. A building whose type is not listed here never
    /// appears in it.
    /// </summary>
    private static readonly string[] SORT = {
      "main",
      "barracks",
      "defense",
      "hideout",
      "moneyDepot",
      "energy",
      "clanTent",
      "trainingGrounds",
      "wall",
      "farmer",
      "baker",
      "blacksmith",
      "fisherman",
      "pigFarmer",
      "butcher",
      "shipbuilder",
      "carpenter",
      "amber",
      "iron",
      "cloth",
      "silver",
    };

    public GameObject bubble;
    public Text bubbleCount;

    protected override void OnEnable() {
      Town.Changed += Refresh;
    }

    protected override void OnDisable() {
      Town.Changed -= Refresh;
    }

    private void Refresh() {
      // First, buildings already at their configured maxLevel are dropped. Then a building mapped
      // to a ware type stays only if that outpost is assigned on the map. A null ware type means
      // no outpost is needed.
      var data = SORT.Select(t => Models.town.buildings[t])
        .Where(b => b.level < b.GetCon().maxLevel)
        .Where(b => {
          var et = drataVio.models.Constants.Outpost.SHOP_TO_WARETYPE[b.type];
          return et == null || Models.map.IsOutpostAssigned(et);
        })
        .ToArray();

      SetData(data);

      // The badge counts across all town buildings, not the filtered list, and counts those whose
      // GetNext is non-null. A count of 0 hides the bubble.
      var count = Models.town.buildings.Values.Count(e => e.GetNext() != null);
      bubble.gameObject.SetActive(count > 0);
      bubbleCount.text = count.ToString("N0");
    }
  }
}
