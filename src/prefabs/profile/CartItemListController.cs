/*
 * Keeps one cart entry per slot, created once in Slot.SORTED_SLOTS order, and refreshes them all
 * from a slot-to-item map.
 */
using System.Collections.Generic;
using drataVio.core.actions;
using UnityEngine.UI;
using UnityEngine;
using drataVio.models;
using static drataVio.models.Constants;
using Slot = drataVio.models.types.Slot;
using drataVio.core;
using drataVio;
using scene.audio;

namespace prefabs.profile
{
  public class CartItemListController : MonoBehaviour
  {
    public AvatarPageController pageController;
    public CartItemController cartItemPrefab;

    private readonly Dictionary<Slot, CartItemController> _items = new Dictionary<Slot, CartItemController>();

    private void Awake()
    {
      foreach (Slot slot in Slot.SORTED_SLOTS)
      {
        var item = this.gameObject.AddInstance(this.cartItemPrefab);
        item.Init(this.pageController);
        this._items.Add(slot, item);
      }
    }

    /**
     * newItems must be complete
     */
    public void Refresh(Dictionary<Slot, AvatarItem> newItems)
    {
      // The container stays inactive while the entries change and is reactivated once afterwards.
      this.gameObject.SetActive(false);
      AvatarItem ai;
      foreach (KeyValuePair<Slot, CartItemController> kvp in this._items)
      {
        // A slot missing from newItems leaves ai null, which clears and hides that entry.
        newItems.TryGetValue(kvp.Key, out ai);
        kvp.Value.SetItem(ai);
      }
      this.gameObject.SetActive(true);
    }
  }
}
