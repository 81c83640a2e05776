/*
 * Battle controller for outpost fights. It pairs start and play views with the outpost camera
 * states and a set of fillFightersToIgnore objects.
 */
using drataVio.core;
using UnityEngine;
using battle.play;
using battle.start;

namespace battle
{
    public class OutpostBattleController : ABattleController
    {
        /// <summary>
        /// Switched on by ShowPlay and off by ShowStart, so these objects appear only during the
        /// play view.
        /// </summary>
        public GameObject[] fillFightersToIgnore;

        public override BattlePlayController ShowPlay()
        {
            // Hiding both views before activating one keeps at most one of them on.
            HideViews();
            foreach (var g in fillFightersToIgnore) g.SetActive(true);
            battlePlay.gameObject.SetActive(true);

            return battlePlay;
        }

        public override BattleStartController ShowStart()
        {
            HideViews();
            foreach (var g in fillFightersToIgnore) g.SetActive(false);
            battleStart.gameObject.SetActive(true);

            return battleStart;
        }

        public override void HideViews()
        {
            battlePlay.SetActive(false);
            battleStart.SetActive(false);
        }

        public override void Clear()
        {
            RemoveAllUnits();
        }

        public override bool IsActive()
        {
            return battlePlay.gameObject.activeSelf || battleStart.gameObject.activeSelf;
        }

        public override void ResetCamera()
        {
            // The start, middle and end states share one position and differ in rotation and in
            // the third value, which falls from 6.0 to 5.2 to 4.4.
            view.GetCamera().SetState(drataVio.town.OutpostTownCameraController.STATE_BATTLE_START);
        }

        public override void PanCameraToMiddle()
        {
            view.GetCamera().PanTo(drataVio.town.OutpostTownCameraController.STATE_BATTLE_MIDDLE);
        }

        public override void PanCameraToEnd()
        {
            view.GetCamera().PanTo(drataVio.town.OutpostTownCameraController.STATE_BATTLE_END);
        }
    }
}
