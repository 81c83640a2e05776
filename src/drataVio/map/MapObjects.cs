/*
 * Holds two map helper components. MapOutposts passes outpost-sector data and icon visibility to
 * every outpost region. MapRegions tracks which region matches the user's current iteration,
 * colors regions by whether they lie behind, at or beyond it, and shows or hides that region's
 * sectors together with a loot details panel.
 */
using drataVio.core;
using drataVio.models;
using UnityEngine;

namespace drataVio.map
{
    public class MapOutposts : MonoBehaviour
    {
        public OutpostRegionController[] outposts;

        public void AdjustIcons()
        {
            foreach (var region in outposts)
            {
                // Null when the outpost has no sector; AdjustIcons then shows the ware icon.
                var outpostSector = Models.map.OutpostSectorOrDefault(region.regionID);
                region.AdjustIcons(outpostSector);
            }
        }

        public void SetIconsActive(bool active)
        {
            foreach (var outpost in outposts)
            {
                outpost.SetIconsActive(active);
            }
        }
    }

    public class MapRegions : MonoBehaviour
    {
        public RegionController[] regions;
        public SectorDetails sectorDetails;

        public RegionController CurrentRegion { get; private set; }

        public bool Refresh()
        {
            // Unity's implicit bool treats a missing or destroyed region as false, so -1 stands in
            // for no current region; e.g. iteration 7 with region 7 current returns false.
            var currentID = CurrentRegion ? CurrentRegion.regionID : -1;
            var newID = Models.user.iteration;
            if (currentID == newID)
            {
                return false;
            }
            // The old region's sectors are hidden before switching, so none stay open after the
            // iteration changes.
            if (CurrentRegion)
            {
                CurrentRegion.HideSectors();
            }
            // Stays null if no region has the new ID, which later makes ShowCurrentSectors return
            // false.
            CurrentRegion = null;
            foreach (var region in regions)
            {
                // Coloring example: iteration 4 makes region 4 current, regions 1–3 conquered and
                // regions 5 and up default.
                if (region.regionID == newID)
                {
                    region.SetColor(MapColors.currentRegion);
                    CurrentRegion = region;
                }
                else if (region.regionID < newID)
                {
                    region.SetColor(MapColors.conqueredRegion);
                }
                else
                {
                    region.SetColor(MapColors.defaultRegion);
                }
            }
            return true;
        }

        public bool ShowCurrentSectors()
        {
            if (!CurrentRegion)
            {
                return false;
            }
            CurrentRegion.ShowSectors();
            // Loot is looked up by iteration; with no offerings the sectors still show, without
            // the panel, and the method still returns true.
            var offerings = Models.con.townMapLoot[Models.user.iteration];
            if (offerings == null || offerings.Count <= 0)
            {
                return true;
            }
            sectorDetails.SetRegion(CurrentRegion.regionID, offerings);
            sectorDetails.SetActive(true);
            return true;
        }

        public bool HideCurrentSectors()
        {
            if (!CurrentRegion)
            {
                // Logs and returns false without touching the details panel.
                Debug.LogError("Hide() _iterationRegion not set - iteration = " + Models.user.iteration);
                return false;
            }
            CurrentRegion.HideSectors();
            sectorDetails.SetActive(false);
            return true;
        }
    }
}
