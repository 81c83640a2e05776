/*
 * Shows one cart entry with an item icon and, when the item has a price above zero, its price. The
 * list controller calls SetItem for each slot. The remove button hands the current item back to
 * the page controller to deactivate it.
 */
using drataVio.core.actions;
using UnityEngine.UI;
using UnityEngine;
using prefabs.group;
using drataVio.models;
using static drataVio.models.Constants;
using drataVio.core;
using drataVio;
using scene.audio;

namespace prefabs.profile
{
  public class CartItemController : MonoBehaviour
  {
    public Image icon;
    public Text coinValue;
    public Image coinIcon;

    private AvatarPageController _pageController;
    private AvatarItem _item;

    public void Init(AvatarPageController pageController)
    {
      this._pageController = pageController;
      this._item = null;
    }

    /** returns true if new item actually resulted in UI change */
    public bool SetItem(AvatarItem item)
    {
      // A null item clears the entry and hides it. It reports a change only if something was shown
      // before.
      if (item == null)
      {
        if (this._item == null)
        {
          // noop
          return false;
        }
        this._item = null;
        this.gameObject.SetActive(false);
        return true;
      }

      if (this._item != null && this._item.id == item.id)
      {
        // noop - important to save draw calls
        return false;
      }

      this._item = item;
      this.icon.sprite = scene.ResourceHolder.avatarIconsNamed[item.id];
      int price = item.GetUserPrice();
      // A price of 0 or below hides the coin icon and the amount. Example: a price of 1500 shows
      // as 1,500 under an English culture.
      if (price > 0)
      {
        this.coinIcon.SetActive(true);
        this.coinValue.SetActive(true);
        this.coinValue.text = price.ToString("N0");
      }
      else
      {
        this.coinIcon.SetActive(false);
        this.coinValue.SetActive(false);
      }
      this.gameObject.SetActive(true);

      return true;
    }

    public void OnRemoveClick()
    {
      Sound.BUTTON.Play();

      // Passes the current item, which is null if the entry was cleared.
      this._pageController.DeactivateItem(this._item);
    }
  }
}
