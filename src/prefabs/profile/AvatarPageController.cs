/*
 * Drives the avatar editor. It keeps a per-slot working selection (_actives) that the player
 * edits. It compares that selection with the baseline the player already has and passes the result
 * to the cart, item box, preview and buy/save button. Refresh runs on every User.Changed while the
 * page is enabled and rebuilds the male and female baselines from the flagged user items.
 * RefreshItemsToShow then picks the baseline for the active face's sex and redraws. Selections,
 * resets and changes from the change-avatar panel all mutate _actives and then call one of those
 * two. Saving sends every active item id through SetAvatarItems, and asks for purchase
 * confirmation first when the items cost coins.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using drataVio.models; using drataVio.core.actions; using drataVio.models.types; using prefabs.shop;
using drataVio.core;
using drataVio.tutorial;
using UnityEngine.EventSystems;

namespace prefabs.profile {
 public class AvatarPageController : FullscreenWindow {
     public PreviewImageController previewImage;
     public GameObject buttonBackToProfile;
     public GameObject buttonBackToBuild;
     public Text userCoins;

     public GameObject avatarChangeContainer;
     public GameObject avatarBuildContainer;

     public AvatarChangeController avatarChange;
     public ItemBoxController itemBox;
     public CartItemListController cartItemList;
     public UpgradeButton2 buyAndSaveButton;
     public Button resetButton;

     // active items
     Dictionary<Slot, Constants.AvatarItem> _actives = new Dictionary<Slot, Constants.AvatarItem>();
     /// <summary>
     /// Face from the flagged user items, set on each Refresh. RefreshButtons compares the active
     /// face's id against it.
     /// </summary>
     Constants.AvatarItem _originalAvatar;
     /// <summary>
     /// Baseline for the sex of the active face. It points at either _maleOriginals or
     /// _femaleOriginals, chosen in RefreshItemsToShow.
     /// </summary>
     Dictionary<Slot, Constants.AvatarItem> _originals;
     /// <summary>
     /// The flagged items when their face is male, otherwise the opposite-sex counterparts found by
     /// FindUserCandidate. _femaleOriginals holds the other of the two sets.
     /// </summary>
     Dictionary<Slot, Constants.AvatarItem> _maleOriginals;
     Dictionary<Slot, Constants.AvatarItem> _femaleOriginals;

     /// <summary>
     /// Returns the baseline ids for the given face's sex, with that face in the face slot. The
     /// face is written into the stored baseline dictionary itself, so later comparisons against it
     /// see the new face too.
     /// </summary>
     public int[] GetOriginalItems(Constants.AvatarItem face)
     {
         var dict = face.sex == Constants.AvatarItem.MALE ? _maleOriginals : _femaleOriginals;
         dict[Slot.face] = face;
         return dict.Select(e=>e.Value.id).ToArray();
     }

     void OnEnable()
     {
       User.Changed += Refresh;
     }

     void OnDisable()
     {
       User.Changed -= Refresh;
     }

     void Refresh()
     {
       Feedback.AddTutorialStep(Tutorial.AvatarStep()).Show();

       userCoins.text = Models.user.coin.ToString("N0");
       var ownedItems = new Dictionary<Slot, Constants.AvatarItem>();
       // Only ids flagged true go into this set. Each must sit in a distinct slot, because Add
       // throws on a repeated slot.
       foreach(int itemID in (from e in Models.user.avatarItems where e.Value select e.Key)) {
         var ai = Models.con.avatarItems[itemID];
         ownedItems.Add(ai.slot, ai);
       }

       var defaultItems = new Dictionary<Slot, Constants.AvatarItem>();
       // Builds an opposite-sex counterpart for each slot so that switching sex has a baseline to
       // compare with. Slots without a counterpart are left out.
       foreach(var itemInOwned in ownedItems.Values) {
         var candidate = FindUserCandidate(itemInOwned);
         if (candidate == null)
           continue;
         defaultItems.Add(candidate.slot, candidate);
       }

       // The face lookup requires the flagged items to include a face; otherwise the indexer
       // throws.
       _originalAvatar = ownedItems[Slot.face];
       if (ownedItems[Slot.face].sex == Constants.AvatarItem.MALE)
       {
         _maleOriginals = ownedItems;
         _femaleOriginals = defaultItems;
       }
       else
       {
         _maleOriginals = defaultItems;
         _femaleOriginals = ownedItems;
       }

       // Seeds the working selection only when it is empty, so a refresh caused by a user update
       // keeps pending edits.
       if (_actives.Count == 0)
       {
         _actives = new Dictionary<Slot, Constants.AvatarItem>(ownedItems);
       }

       RefreshItemsToShow(null);
     }

     void RefreshItemsToShow(Constants.AvatarItem itemToShow = null)
     {
       if (_actives[Slot.face].sex == Constants.AvatarItem.MALE)
         _originals = _maleOriginals;
       else
         _originals = _femaleOriginals;

       // The cart gets the entries of _actives whose slot-and-item pair is not in the baseline;
       // Except compares whole key-value pairs.
       cartItemList.Refresh(_actives.Except(_originals).ToDictionary(e=>e.Key, e=>e.Value));
       itemBox.Refresh(_actives);
       RefreshButtons();

       previewImage.SetData(_actives);
     }

     /// <summary>
     /// Scans every id in the user's item map, flagged or not, for an item of the opposite sex in
     /// the same slot. A matching slotID returns at once; otherwise the first such item found is
     /// kept. Null means the slot has no counterpart.
     /// </summary>
     Constants.AvatarItem FindUserCandidate(Constants.AvatarItem item)
     {
       Constants.AvatarItem def = null;

       foreach(int itemID in Models.user.avatarItems.Keys)
       {
         Constants.AvatarItem uai = Models.con.avatarItems[itemID];
         if (uai.sex == item.sex || uai.slot != item.slot)
           continue;
         // default user item
         if (uai.slotID == item.slotID)
           return uai;

         if (def == null)
           def = uai;
       }
       return def;
     }

     public void SelectItem(Constants.AvatarItem item)
     {
       Constants.AvatarItem active;
       // Clicking the item already active in its slot toggles it off. Non-removable slots fall
       // back to the baseline item, and other slots are emptied.
       if (_actives.TryGetValue(item.slot, out active) && active.id == item.id)
       {
         if (item.slot.nonRemovable)
         {
           _actives[item.slot] = _originals[item.slot];
         }
         else
         {
           _actives.Remove(item.slot);
         }
         // A full Refresh here also re-seeds _actives from the flagged items if the removal left
         // it empty.
         Refresh();
       }
       else
       {
         // A new pick replaces whatever sits in that slot.
         _actives[item.slot] = item;
         RefreshItemsToShow(item);
       }
     }

     public void DeactivateItem(Constants.AvatarItem item)
     {
       SelectItem(item);
     }

     /// <summary>
     /// Compares item ids slot by slot over Slot.SORTED_SLOTS, treating a missing slot as id 0. For
     /// example, a hat with id 12 in one set and no hat in the other compares 12 against 0 and
     /// returns false. Slots outside SORTED_SLOTS are not compared.
     /// </summary>
     static bool EqualItems(Dictionary<Slot, Constants.AvatarItem> items1, Dictionary<Slot, Constants.AvatarItem> items2)
     {
       Constants.AvatarItem ai1, ai2;

       foreach(var slot in Slot.SORTED_SLOTS)
       {
         items1.TryGetValue(slot, out ai1);
         items2.TryGetValue(slot, out ai2);
         var id1 = ai1 == null ? 0 : ai1.id;
         var id2 = ai2 == null ? 0 : ai2.id;
         if (id1 != id2)
         {
           return false;
         }
       }

       return true;
     }

     void RefreshButtons()
     {
       // Reset depends only on the slot comparison, while buy/save also appears when the active
       // face differs from the user's own face.
       bool hasNewFace = _actives[Slot.face].id != _originalAvatar.id;
       bool needsNewItems = !EqualItems(_actives, _originals);

       buyAndSaveButton.SetActive(hasNewFace || needsNewItems);
       resetButton.SetActive(needsNewItems);

       if (!hasNewFace && !needsNewItems)
         return;

       // The price sums GetUserPrice over every active item, not just the cart entries. A positive
       // total switches the button to the coin style with the formatted price.
       var cartCoins = GetCartCoins();
       if (cartCoins > 0)
       {
         buyAndSaveButton.SetStyle(UpgradeButton2.Style.COINS);
         buyAndSaveButton.SetLabel(Models.i18n.Get("avatar.buyAndSave2", "price", cartCoins.ToString("N0")));
       }
       else
       {
         buyAndSaveButton.SetStyle(UpgradeButton2.Style.DEFAULT);
         buyAndSaveButton.SetLabel(Models.i18n.Get("save"));
       }
     }

     public void OnResetItemsClick()
     {
       scene.audio.Sound.BUTTON.Play();
       ResetItems();
     }

     void ResetItems()
     {
       // Keeps the chosen face and restores every other slot from the baseline picked for that
       // face's sex.
       var face = _actives[Slot.face];
       // Copies the baseline so that later edits to _actives leave it untouched.
       _actives = new Dictionary<Slot, Constants.AvatarItem>(_originals);
       _actives[Slot.face] = face;
       Refresh();
     }

     public void OnBuyAndSaveClick()
     {
       scene.audio.Sound.BUTTON.Play();
       // Sends the ids of all active slots, not only the items being bought.
       var itemIDs = (from e in _actives select e.Value.id).ToArray();

       var cartCoins = GetCartCoins();

       // A zero total saves directly; any cost goes through a purchase confirmation dialog
       // wrapping the same save action. After a direct save, the callback copies the user's new
       // image into their own group member entry.
       if (cartCoins == 0)
       {
         new SetAvatarItems(new ActionButton(buyAndSaveButton), itemIDs, cartCoins).Run(a => {
           if (Models.user.hasGroup)
             Models.group.members[Models.user.userID].image = Models.user.image;
         });
       }
       else Dialog.ConfirmBuy<DefaultResult>(cartCoins, new SetAvatarItems(new ActionButton(buyAndSaveButton), itemIDs, cartCoins));

     }

     int GetCartCoins()
     {
       return _actives.Values.Sum(v=>v.GetUserPrice());
     }

     public void ShowAvatarBuild()
     {
       avatarChangeContainer.SetActive(false);
       buttonBackToBuild.SetActive(false);
       avatarBuildContainer.SetActive(true);
       buttonBackToProfile.SetActive(true);
     }

     /// <summary>
     /// Adopts the change panel's selection wholesale and returns to the build view. Refresh then
     /// rebuilds the baselines and redraws for the new face.
     /// </summary>
     public void ChangeAvatar(Dictionary<Slot, Constants.AvatarItem> newActives)
     {
       ShowAvatarBuild();
       _actives = newActives;
       Refresh();
     }

     public void OnBackToBuildClick()
     {
       scene.audio.Sound.BUTTON.Play();
       // Restores the baseline slots around the current face before showing the build view again.
       ResetItems();
       ShowAvatarBuild();
     }

     public void OnChangeAvatarClick()
     {
       scene.audio.Sound.BUTTON.Play();

       avatarBuildContainer.SetActive(false);
       buttonBackToProfile.SetActive(false);
       avatarChangeContainer.SetActive(true);
       buttonBackToBuild.SetActive(true);
       // The change panel starts from the current working selection.
       avatarChange.SetData(_actives);
     }

     public void OnCoinsClick()
     {
       scene.audio.Sound.BUTTON.Play();

       Fullscreen.Show<Shop>(p => p.ShowPage("coins"));
     }
   }
 }
