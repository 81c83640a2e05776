/*
 * Lists every non-face avatar item that is buyable or bought, showing only those of the active
 * sex. The controller pool is filled lazily on the first Refresh, in sex, slot and slotID order.
 * Each Refresh then hides items of the other sex and marks the rest as bought or active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using drataVio.core.actions;
using UnityEngine.UI;
using UnityEngine;
using prefabs.group;
using drataVio.models;
using static drataVio.models.Constants;
using Slot = drataVio.models.types.Slot;
using drataVio.core;
using drataVio;
using scene.audio;

namespace prefabs.profile
{
  /** The box in which the available avatar items of the active sex are shown. */
  public class ItemBoxController : MonoBehaviour
  {
    public AvatarPageController pageController;
    public AvatarItemController avatarItemPrefab;
    public GameObject avatarItemContainer;

    private GOPool<AvatarItemController> _itemPool;

    private void Init()
    {
      // all the items whose Slot != Face
      IOrderedEnumerable<AvatarItem> e =
        Models.con.avatarItems.Values
          .Where(v => v.slot != Slot.face)
          .Where(v => v.IsBuyableOrBought())
          .OrderBy(v => v.sex).ThenBy(v => v.slot).ThenBy(v => v.slotID);

      this._itemPool = GOPool.Create<AvatarItemController>(this.avatarItemPrefab);

      this._itemPool.Mark();
      foreach (AvatarItem item in e)
      {
        this._itemPool.AddTo(this.avatarItemContainer).Init(this.pageController, item);
      }
      this._itemPool.Trim();
    }

    public void Refresh(Dictionary<Slot, AvatarItem> actives)
    {
      if (this._itemPool == null)
      {
        this.Init();
      }

      // The face item decides the sex, so an actives map without a face entry throws
      // KeyNotFoundException.
      drataVio.models.types.AvatarItem.Sex sex = actives[Slot.face].sex;
      foreach (AvatarItemController comps in this._itemPool)
      {
        AvatarItem item = comps.item;
        if (item.sex != sex)
        {
          comps.Hide();
          continue;
        }

        // An item counts as bought when the user owns its id. It counts as active when it is the
        // item currently chosen for its slot.
        bool bought = Models.user.avatarItems.ContainsKey(item.id);
        bool active = actives.TryGetValue(item.slot, out AvatarItem ai) && ai.id == item.id;
        comps.Show(bought, active);
      }
    }
  }
}
