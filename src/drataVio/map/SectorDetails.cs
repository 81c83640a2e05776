/*
 * Fills the sector details panel for a region with the NPC's name, a shield icon and a pooled list
 * of loot rows built from a reward-name-to-amount dictionary. GetRewardSprite picks each row's
 * icon.
 */
using System.Collections.Generic;
using drataVio.core;
using drataVio.models;
using drataVio.models.profiles;
using UnityEngine;
using UnityEngine.UI;

namespace drataVio.map
{
  public class SectorDetails : MonoBehaviour
  {
    public Text titleText;
    public Image shieldImage;

    public GameObject     lootContainer;
    public GameObject     lootContent;
    public SectorDetailLoot lootPrefab;

    GOPool<SectorDetailLoot> _lootPool;

    
    public void SetRegion(int regionID, Dictionary<string, int> loot ) 
    {
      if (_lootPool == null)
      {
        _lootPool = GOPool.Create(lootPrefab);
      }
      
      var npc = NpcProfile.ByRegion(regionID);
      
      titleText.text = npc.name;

      // Regions below the user's iteration count as passed: they get the generic shield at index 0
      // and no loot list.
      shieldImage.sprite = regionID >= Models.user.iteration
        ? npc.shieldSprite
        : global::scene.ResourceHolder.npcShieldNamed[0];

      if (regionID < Models.user.iteration)
      {
        lootContainer.SetActive(false);
        return;
      }
      
      lootContainer.SetActive(true);
       
      // Mark and Trim bracket the AddTo loop, which takes one pooled row per loot entry.
      _lootPool.Mark();

      foreach (var kvp in loot)
      {
        _lootPool.AddTo(lootContent).SetData(GetRewardSprite(kvp.Key), kvp.Value);
      }
      
      _lootPool.Trim();
    }
    
    Sprite GetRewardSprite(string clazz)
    {
      // Coins use the coin resource, the six listed classes use their own name as key (medEvac
      // reads questRewardsNamed["medEvac"]), and any other name logs an error and gets the empty
      // sprite.
      switch (clazz)
      {
        case "coins":
          return global::scene.ResourceHolder.resourcesNamed["coin"];
        case "healthOffensive":
        case "healthDefensive":
        case "powerOffensive":
        case "powerDefensive":
        case "medEvac":
        case "lootBonus":
          return global::scene.ResourceHolder.questRewardsNamed[clazz];
        default:
          Debug.LogError("clazz = " + clazz + " isn't currenctly supported as map reward");
          return global::scene.ResourceHolder.emptySprite;
      }
    }
  }
}
