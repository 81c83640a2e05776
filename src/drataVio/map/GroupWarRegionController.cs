/*
 * Draws the group war area. Collapsed, it shows as one colored region. ShowSectors hides the
 * region mesh and colors each sector square by ownership from the group's war data, and
 * HideSectors reverses this. GetSectorIndex maps a hit transform back to the position used to
 * index the war's sector list.
 */
using System;
using drataVio.core;
using prefabs;
using drataVio.models;
using drataVio.models.profiles;

namespace drataVio.map
{
    public class GroupWarRegionController : ARegionController
    {
        public Sector[] sectors;

        private void Awake()
        {
            region.SetColor(MapColors.groupWarRegion);
        }

        public void ShowSectors()
        {
            UpdateSectors();
            region.SetActive(false);
        }

        public void UpdateSectors()
        {
            // With no group or no running war, the squares are left as they were.
            if (!Models.user.hasGroup || Models.group.groupWar == null)
            {
                return;
            }
            // Squares and model sectors are paired by position, so the war's sector list needs at
            // least as many entries as there are squares.
            for (int i = 0; i < sectors.Length; i++)
            {
                var sectorSquare = sectors[i];
                var sector = Models.group.groupWar.sectors[i];
                sectorSquare.SetActive(true);

                var userProfile = sector.owner as IUserProfile;

                // The checks run in a set order. A battle end time wins over ownership. Next comes
                // unowned, which covers any owner that is not an IUserProfile, null included. Then
                // the sector is checked for the player, then the player's group, and otherwise it
                // counts as an opponent's.
                if (sector.dtBattleEnd != null)
                {
                    sectorSquare.SetColor(MapColors.battledSector);
                }
                else if (userProfile == null)
                {
                    sectorSquare.SetColor(MapColors.freeSector);
                }
                else if (UserHelpers.IsMyUser(userProfile))
                {
                    sectorSquare.SetColor(MapColors.conqueredByMe);
                }
                else if (userProfile.group.groupID == Models.group.groupID)
                {
                    sectorSquare.SetColor(MapColors.conqueredByGroup);
                }
                else
                {
                    sectorSquare.SetColor(MapColors.conqueredByOpponent);
                }
            }
        }

        public int GetSectorIndex(UnityEngine.Transform tx)
        {
            // Returns -1 when tx belongs to none of the squares.
            return Array.FindIndex(sectors, sector => sector.transform == tx);
        }

        public void HideSectors()
        {
            region.SetActive(true);
            foreach (Sector sectorSquare in sectors)
            {
                sectorSquare.SetActive(false);
            }
        }
    }
}
