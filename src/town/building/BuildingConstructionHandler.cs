/*
 * Shows a building's construction visuals: the empty plot and area markers while it can be built,
 * one of several stage renderers as work progresses, a looping effect during work and a timed
 * finish effect at the end. BuildingController calls Refresh on town changes, Begin when first
 * construction starts, Progress from its timer and Finish when construction completes.
 */
using System;
using System.Collections;
using drataVio.core;
using prefabs.ui;
using UnityEngine;

namespace town.building {
    public class BuildingConstructionHandler : MonoBehaviour {
        private const float FINISH_FX_DURATION = 6f;

        public GameObject stageZero;
        public Renderer[] area;
        public Renderer[] stages;
        public ParticleSystem fx;
        public ParticleSystem finish;

        public void Refresh(bool buildable, bool hasNext) {
            stageZero.SetActive(buildable);
            Array.ForEach(area, e => e.SetActive(buildable));
            // With no pending build, all stages and the work effect are hidden; otherwise the
            // effect is switched on only if it is not already active.
            if (!hasNext) {
                Array.ForEach(stages, e => e.SetActive(false));
                fx.SetActive(false);
            }
            else if (!fx.gameObject.activeSelf) {
                fx.SetActive(true);
            }

            finish.SetActive(false);
        }

        public void Begin() {
            stageZero.SetActive(false);
            stages[0].SetActive(true);
            if (!fx.gameObject.activeSelf) {
                fx.SetActive(true);
            }
        }

        public void Progress(double progress) {
            // Completion and an empty stage list are ignored here; Finish handles the end.
            if (progress >= 1d || stages.Length <= 0) {
                return;
            }

            float stageProgress = 1f / stages.Length;
            // Picks the stage whose equal slice holds the progress; with 4 stages each slice is
            // 0.25, so 0.6 gives stage 2.
            int stageId = Mathf.FloorToInt((float)progress / stageProgress);
            for (int id = 0; id < stages.Length; id++) {
                stages[id].SetActive(id == stageId);
            }
        }

        public void Finish() {
            fx.SetActive(false);
            Array.ForEach(stages, e => e.SetActive(false));
            // The finish effect is optional; when it is set it shows for six seconds.
            if (finish) {
                StartCoroutine(DoFinish());
            }
        }

        private IEnumerator DoFinish() {
            finish.SetActive(true);
            yield return new WaitForSeconds(FINISH_FX_DURATION);
            finish.SetActive(false);
        }
    }
}
