/*
 * An outpost region that also holds a robbery countdown, a ware icon and an icons container; the
 * ware icon shows only when there is no outpost sector, and the countdown receives the sector even
 * when it is null.
 */
using drataVio.core;
using UnityEngine;

namespace drataVio.map
{
    public class OutpostRegionController : RegionController
    {
        public GameObject iconsContainer;
        public RobberyCountdown robberyCountdown;
        public SpriteRenderer wareIcon;

        public void AdjustIcons(models.Map.OutpostSector outpostSector)
        {
            robberyCountdown.Init(outpostSector);
            wareIcon.SetActive(outpostSector == null);
        }

        public void SetIconsActive(bool active)
        {
            iconsContainer.SetActive(active);
        }
    }
}
