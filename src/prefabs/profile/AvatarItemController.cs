/*
 * Shows one selectable icon for an avatar item in the item box. Init binds it once to its item and
 * page controller. Show and Hide then switch its visibility, the bought border colour and the
 * active marker, calling SetActive only when the state actually changes. A click hands the item to
 * the page controller.
 */
using drataVio.core;
using models;
using static drataVio.models.Constants;
using prefabs;
using scene.audio;
using UnityEngine.UI;

namespace prefabs.profile
{
  /** instantiated per each and every available avatar item, so should be light.
   */
  public class AvatarItemController : UnityEngine.MonoBehaviour
  {
    public Image icon;
    public Image border;
    public Image activeIcon;

    private AvatarPageController _pageController;
    private AvatarItem _item;
    private bool _bought;
    private bool _active;

    public void Init(AvatarPageController pageController, AvatarItem item)
    {
      this._pageController = pageController;
      this._item = item;

      this.icon.sprite = scene.ResourceHolder.avatarIconsNamed[item.id];
    }

    public void Hide()
    {
      if (this.gameObject.activeSelf)
      {
        this.gameObject.SetActive(false);
      }
    }

    public void Show(bool bought, bool active)
    {
      if (bought != this._bought)
      {
        this._bought = bought;
      }
      // The border colour is reassigned on every Show, whether or not the bought flag changed.
      this.border.color = this._bought ? BraretiaColor.BLUE_A64 : BraretiaColor.HIDDEN;

      if (active != this._active)
      {
        this._active = active;
        this.activeIcon.SetActive(this._active);
      }

      if (!this.gameObject.activeSelf)
      {
        this.gameObject.SetActive(true);
      }
    }

    public AvatarItem item
    {
      get
      {
        return this._item;
      }
    }

    public void OnClick()
    {
      Sound.BUTTON.Play();

      this._pageController.SelectItem(this._item);
    }
  }
}
