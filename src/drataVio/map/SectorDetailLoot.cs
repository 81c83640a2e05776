/*
 * Fills one loot row in the sector details panel with a reward icon and amount.
 */
using UnityEngine;
using UnityEngine.UI;

namespace drataVio.map
{
  public class SectorDetailLoot :MonoBehaviour
  {
    public Image iconImage;
    public Text amountText;

    public void SetData(Sprite sprite, int amount)
    {
      iconImage.sprite = sprite;
      amountText.text  = amount.ToString();
    }
  }
}
