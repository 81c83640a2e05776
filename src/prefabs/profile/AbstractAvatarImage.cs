/*
 * Draws a layered avatar from a list of item ids, with one sprite image per slot. Subclasses turn
 * a dot-separated string into ids with parseAvatarString, place the layers with SetAllPositions
 * and swap sprites with SetAllImages. Both setters cache the last value they applied, so a
 * repeated call only touches layers whose value changed. Hair depends on the helmet slot, and the
 * cape and some hairs add a second background layer whose sprite is looked up at 1000 plus the
 * item id.
 */
using System;
using System.Linq;
using drataVio.core;
using drataVio.models.profiles;
using drataVio.models.types;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.profile
{
  public abstract class AbstractAvatarImage : MonoBehaviour
  {
    public Image hairBG;
    public Image capeBG;
    public Image body;
    public Image face;
    public Image dress;
    public Image eyepatch;
    public Image cape;
    public Image beard;
    public Image hair;
    public Image helmet;
    public Image bracer;

    /// <summary>
    /// Holds the positions object last applied. It starts as the shared empty instance, so the
    /// first real layout always counts as a change.
    /// </summary>
    private AvatarItemPositions _prevPositions = AvatarItemPositions.empty;
    /// <summary>
    /// Holds the last id shown in each slot, indexed by Slot. Because every entry starts at -1, the
    /// first SetAllImages call treats any id other than -1 as changed.
    /// </summary>
    private int[] _prevValues = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
    
    private void OnEnable()
    {
      //we need to do this or else the litte icons don't appear
      transform.localPosition += Vector3.one;
      // The two steps cancel out, so the net position is unchanged.
      transform.localPosition -= Vector3.one;
    }

    /// <summary>
    /// Splits the string on '.' and parses each part as an int. Any failure, such as "3.x.5", is
    /// rethrown as an ArgumentException that carries the input. A string with more parts than
    /// Slot.ALL_SLOTS is accepted; one with fewer throws.
    /// </summary>
    protected int[] parseAvatarString(string avatarString)
    {
      int[] itemsValues;
      try
      {
        itemsValues = avatarString.Split('.').Select(int.Parse).ToArray();
      }
      catch (Exception e)
      {
        throw new ArgumentException("avatarString = " + avatarString + " cannot be parsed - " + e.Message);
      }

      if (itemsValues.Length < Slot.ALL_SLOTS.Length)
      {
        throw new ArgumentException("avatarString = " + avatarString + " doesn't have " +  Slot.ALL_SLOTS.Length + " components");
      }

      return itemsValues;
    }

    protected void SetAllPositions(AvatarItemPositions positions)
    {
      // The comparison is by reference, because AvatarItemPositions defines no equality. Only the
      // very same instance skips the update.
      if (positions == _prevPositions)
      {
        return;
      }

      #pragma warning disable
      hairBG.rectTransform.anchoredPosition = positions.hairBG;
      capeBG.rectTransform.anchoredPosition = positions.capeBG;
      body.rectTransform.anchoredPosition = positions.body;
      face.rectTransform.anchoredPosition = positions.face;
      dress.rectTransform.anchoredPosition = positions.dress;
      eyepatch.rectTransform.anchoredPosition = positions.eyepatch;
      cape.rectTransform.anchoredPosition = positions.cape;
      beard.rectTransform.anchoredPosition = positions.beard;
      hair.rectTransform.anchoredPosition = positions.hair;
      helmet.rectTransform.anchoredPosition = positions.helmet;
      bracer.rectTransform.anchoredPosition = positions.bracer;
      #pragma warning restore

      _prevPositions = positions;
    }

    /// <summary>
    /// Changes values in place, since the hair entry may be overwritten. The array itself becomes
    /// the cache, so any later change the caller makes to it also changes _prevValues.
    /// </summary>
    protected void SetAllImages(int[] values)
    {
      SetImage(body, Slot.body, values[(int)Slot.body], _prevValues[(int)Slot.body]);
      SetImage(face, Slot.face, values[(int)Slot.face], _prevValues[(int)Slot.face]);
      SetImage(dress, Slot.dress, values[(int)Slot.dress], _prevValues[(int)Slot.dress]);

      SetImageOptional(eyepatch, Slot.eyepatch, values[(int)Slot.eyepatch], _prevValues[(int)Slot.eyepatch]);
      SetImageOptional(beard, Slot.beard, values[(int)Slot.beard], _prevValues[(int)Slot.beard]);
      SetImageOptional(bracer, Slot.bracer, values[(int)Slot.bracer], _prevValues[(int)Slot.bracer]);
      SetImageOptional(helmet, Slot.helmet, values[(int)Slot.helmet], _prevValues[(int)Slot.helmet]);

      // special treatment for cape since we have an additional image for the bg
      SetCapeImages(values[(int)Slot.cape], _prevValues[(int)Slot.cape]);

      // Runs after the helmet is known, because a helmet id above 0 forces hair to -1. That -1 is
      // what gets cached for the hair slot.
      values[(int)Slot.hair] = SetHairImages(values);

      _prevValues = values;
    }

    /// <summary>
    /// Example: id 7 shows item 7 on cape and item 1007 on capeBG, while an id of 0 or below hides
    /// both. An unchanged id returns early and leaves both layers as they are.
    /// </summary>
    private void SetCapeImages(int id, int prevId)
    {
      if (id == prevId)
      {
        return;
      }

      SetImageOptional(cape, Slot.cape, id, prevId);

      if (id <= 0)
      {
        capeBG.SetActive(false);
      }
      else
      {
        capeBG.sprite = scene.ResourceHolder.avatarItemsNamed[1000 + id];
        capeBG.SetActive(true);
      }
    }

    private int SetHairImages(int[] values)
    {
      // The background is hidden on every call, even when hair is unchanged. It is shown again
      // only for the two hair ids checked below.
      hairBG.SetActive(false);

      // With a helmet on, hair is hidden and -1 is returned. The next call then compares the new
      // hair id against -1.
      if (values[(int)Slot.helmet] > 0)
      {
        SetImageOptional(hair, Slot.hair, -1, _prevValues[(int)Slot.hair]);
        return -1;
      }

      SetImageOptional(hair, Slot.hair, values[(int)Slot.hair], _prevValues[(int)Slot.hair]);

      // Example: hair 67 uses background sprite 1067.
      if (values[(int)Slot.hair] == 67 || values[(int)Slot.hair] == 68)
      {
        hairBG.sprite = scene.ResourceHolder.avatarItemsNamed[1000 + values[(int)Slot.hair]];
        hairBG.SetActive(true);
      }

      return values[(int)Slot.hair];
    }

    protected void SetBadge(prefabs.group.GroupMemberBadge badge, IUserProfile profile) { }

    private void SetImage(Image image, Slot slot, int id, int prevId)
    {
      if (id == prevId)
      {
        return;
      }

      // These are required layers, so a missing id (0 or below) is an error rather than a hidden
      // image.
      if (id <= 0)
      {
        throw new ArgumentException("id = " + id + " must be set for image = " + image.name);
      }

      image.sprite = scene.ResourceHolder.avatarItemsNamed[id];
      image.SetNativeSize();
    }

    private void SetImageOptional(Image image, Slot slot, int id, int prevId)
    {
      if (id == prevId)
      {
        return;
      }

      // An id of zero or below means no item, so the layer is hidden instead of loaded.
      if (id <= 0)
      {
        image.SetActive(false);
      }
      else
      {
        image.SetActive(true);
        image.sprite = scene.ResourceHolder.avatarItemsNamed[id];
        image.SetNativeSize();
      }
    }
  }
}
