/*
 * Lets the player step through every face item, which also carries the avatar's sex, and save one
 * as the new avatar. SetData records the current face's index and builds two outfits: the current
 * non-face items for the current sex, and for the other sex a matching item per slot where one
 * exists. Each step previews the chosen face with the outfit of its sex. Saving sends the items
 * and, on success, updates the group member image and passes the new avatar to the page
 * controller.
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
  public class AvatarChangeController : MonoBehaviour
  {
    public AvatarPageController controller;
    public Button saveButton;

    private AvatarItem[] _allAvatars;
    private int _currentIndex;

    private Dictionary<Slot, AvatarItem> _maleItems;
    private Dictionary<Slot, AvatarItem> _femaleItems;

    void Awake()
    {
      // Faces are ordered by sex and then slotID, so all faces of one sex sit next to each other.
      this._allAvatars = Models.con.avatarItems.Values.Where(v => v.slot == Slot.face).OrderBy(v => v.sex).ThenBy(v => v.slotID).ToArray();
    }

    public void SetData(Dictionary<Slot, AvatarItem> actives)
    {
      AvatarItem activeAvatar = actives[Slot.face];
      if (this._allAvatars == null)
      {
        // SetData can run before Awake, so the list is built on demand.
        Awake();
      }

      // FindIndex returns -1 if the active face is not in the list. The next step then lands on
      // index 0 with Next, or on the last face with Previous.
      this._currentIndex = Array.FindIndex(this._allAvatars, v => v.id == activeAvatar.id);

      // get the actives except the face
      Dictionary<Slot, AvatarItem> actives2 = actives.Where(e => e.Value.slot != Slot.face).ToDictionary(e => e.Key, e => e.Value);

      // use activeItems as a template to find inactive items to swap to
      Dictionary<Slot, AvatarItem> inactives = new Dictionary<Slot, AvatarItem>();
      foreach(AvatarItem item in actives2.Values)
      {
        // Slots with no counterpart of the other sex are left out of that sex's outfit.
        AvatarItem inactive = findAnyCandidate(item);
        if (inactive == null)
        {
          // might be due to the fact that item is man-exclusive, or woman-exclusive
          continue;
        }
        inactives.Add(inactive.slot, inactive);
      }
      if (activeAvatar.sex == drataVio.models.types.AvatarItem.Sex.male)
      {
        this._maleItems = actives2;
        this._femaleItems = inactives;
      }
      else
      {
        this._femaleItems = actives2;
        this._maleItems = inactives;
      }
    }

    /// <summary>
    /// Returns an item of the other sex, in the same slot, that is buyable or bought, preferring
    /// one with the same slotID. Otherwise it returns the first such item in dictionary order, or
    /// null if there is none.
    /// </summary>
    private AvatarItem findAnyCandidate(AvatarItem item)
    {
      AvatarItem candidate = null;
      foreach (AvatarItem e in Models.con.avatarItems.Values )
      {
        if (e.sex == item.sex || e.slot != item.slot)
        {
          continue;
        }

        if (!e.IsBuyableOrBought())
        {
          continue;
        }

        if (e.slotID == item.slotID)
        {
          // the best one
          return e;
        }

        // take the first that matches sex and slot
        if (candidate == null)
        {
          candidate = e;
        }
      }

      return candidate;
    }

    public void OnPreviousAvatarClick()
    {
      Sound.BUTTON.Play();

      this._currentIndex--;
      if (this._currentIndex < 0)
      {
        this._currentIndex = this._allAvatars.Length - 1;
      }
      this.UpdateAvatarPreview();
    }

    public void OnNextAvatarClick()
    {
      Sound.BUTTON.Play();

      this._currentIndex++;
      if (this._currentIndex >= this._allAvatars.Length)
      {
        this._currentIndex = 0;
      }
      this.UpdateAvatarPreview();
    }

    private void UpdateAvatarPreview()
    {
      AvatarItem avatarItem = this._allAvatars[this._currentIndex];
      // The outfit is copied so that adding the face does not change the stored outfit, which is
      // reused on every step.
      Dictionary<Slot, AvatarItem> itemsValues = new Dictionary<Slot, AvatarItem>(avatarItem.sex == drataVio.models.types.AvatarItem.Sex.male? this._maleItems: this._femaleItems);
      // add the active face
      itemsValues.Add(Slot.face, avatarItem);

      this.controller.previewImage.SetData(itemsValues);
    }

    public void OnAvatarChangeClick()
    {
      Sound.BUTTON.Play();

      AvatarItem newAvatar = this._allAvatars[this._currentIndex];
      // On success, the user's own group member entry gets the new image first. Then the saved
      // face plus its sex's outfit become the page's avatar.
      new SetAvatarItems(
        new ActionButton(saveButton),
        this.controller.GetOriginalItems(newAvatar),
        0).Run((DefaultResult a) =>
          {
            if (Models.user.hasGroup)
            {
              Models.group.members[Models.user.userID].image = Models.user.image;
            }
            Dictionary<Slot, AvatarItem> itemsValues = new Dictionary<Slot, AvatarItem>(newAvatar.sex == drataVio.models.types.AvatarItem.Sex.male? this._maleItems: this._femaleItems);
            itemsValues.Add(Slot.face, newAvatar);
            this.controller.ChangeAvatar(itemsValues);
          });
    }
  }
}
