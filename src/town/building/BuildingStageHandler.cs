/*
 * Chooses which of a building's one or two stage renderers is visible for a level. The switch to
 * the second stage happens at a level from LEVEL2_BY_MAX_LEVEL keyed by the building's configured
 * max level, and the chosen index is kept so its render camera definition can be read.
 */
using System;
using System.Collections.Generic;
using drataVio.core;
using drataVio.models;
using prefabs.ui;
using UnityEngine;

namespace town.building {
    public class BuildingStageHandler : MonoBehaviour {
        /// <summary>
        /// Max level to the level at which the second stage appears; e.g. a building with max level
        /// 30 shows stage two from level 6.
        /// </summary>
        private static readonly Dictionary<int, int> LEVEL2_BY_MAX_LEVEL = new Dictionary<int, int> {
            {20, 5},
            {30, 6},
            {40, 8},
            {50, 10},
            {80, 20},
            {25, 10},
            {17, 10},
        };

        public Renderer[] stages;
        
        private int _stage;

        public void Refresh(int level) {
            AdjustStage(level, Models.con.buildings[name].maxLevel);
        }

        private void AdjustStage(int level, int maxLevel) {
            // Level 0 or below is unbuilt: no stage shows and _stage is -1.
            if (level <= 0) {
                _stage = -1;
                Array.ForEach(stages, e => e.SetActive(false));
            }
            else if (stages.Length == 2 && level >= LEVEL2_BY_MAX_LEVEL[maxLevel]) {
                _stage = 1;
                stages[0].SetActive(false);
                stages[1].SetActive(true);
            }
            else {
                _stage = 0;
                stages[0].SetActive(true);
                if (stages.Length == 2) {
                    stages[1].SetActive(false);
                }
            }
        }

        public RenderCamDefinition GetCurrentRenderCamDefinition() {
            // Null while unbuilt.
            return _stage == -1
                ? null
                : stages[_stage].GetComponent<RenderCamDefinition>();
        }

        public GameObject GetStage(int level, int maxLevel) {
            // Unlike AdjustStage, this has no unbuilt case and always returns a stage object.
            if (stages.Length == 1) {
                return stages[0].gameObject;
            }

            return level < LEVEL2_BY_MAX_LEVEL[maxLevel]
                ? stages[0].gameObject
                : stages[1].gameObject;
        }
    }
}
