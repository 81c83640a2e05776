/*
 * Drives one map region: it recolours the whole-region mesh, or hides it and shows per-sector
 * meshes coloured from the live map model. ShowSectors and HideSectors switch between the two
 * views, and GetSectorIndex maps a clicked transform back to a sector slot.
 */
using System;
using drataVio.core;
using drataVio.models;
using UnityEngine;

namespace drataVio.map
{
    public class RegionController : ARegionController
    {
        /// <summary>
        /// Scene sector meshes, paired by index with Models.map.sectors, so that list needs at
        /// least as many entries as this array.
        /// </summary>
        public Sector[] sectors;

        public global::scene.CameraState GetZoomState()
        {
            return MapCameraStates.REGION_ZOOM[regionID];
        }

    public void SetColor(Color color)
    {
      region.SetColor(color);
    }

        /// <summary> 隱藏region貼圖，顯示sectors。呼叫完會呼叫UpdateSectors做更新 </summary>
        public void ShowSectors()
        {
            UpdateSectors();
            region.SetActive(false);
        }

        /// <summary> 依場上狀態進行sector貼圖更新 </summary>
        public void UpdateSectors()
        {
            for (var i = 0; i < sectors.Length; i++)
            {
                var mapSector = sectors[i];
                var sector = Models.map.sectors[i];

                mapSector.SetActive(true);

                // Battle state wins over liberation: a liberated sector with an active battle
                // still gets the battle colour.
                if (sector.IsBattleActive())
                {
                    mapSector.SetColor(MapColors.battledSector);
                }
                else if (sector.isLiberated)
                {
                    mapSector.SetColor(MapColors.conqueredSector);
                }
                else
                {
                    mapSector.SetColor(MapColors.freeSector);
                }
            }
        }

        /// <summary> 取得被點擊的是第幾塊sector </summary>
        public int GetSectorIndex(Transform tx)
        {
            // Returns -1 when tx belongs to none of the sectors.
            return Array.FindIndex(sectors, sector => sector.transform == tx);
        }

        /// <summary> 隱藏sectors，顯示region貼圖 </summary>
        public void HideSectors()
        {
            region.SetActive(true);

            foreach (var sector in sectors)
            {
                sector.SetActive(false);
            }
        }
    }
}
