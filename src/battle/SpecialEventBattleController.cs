/*
 * Battle controller for special-event fights. It switches between start and play views like the
 * other controllers but keeps the town camera at its default state.
 */
using drataVio.core;
using UnityEngine;
using battle.play;
using battle.start;

namespace battle
{
    public class SpecialEventBattleController : ABattleController
    {
        public override BattlePlayController ShowPlay()
        {
            HideViews();
            battlePlay.gameObject.SetActive(true);

            return battlePlay;
        }

        public override BattleStartController ShowStart()
        {
            HideViews();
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
            // Snaps to the default town camera state rather than to a battle-specific one.
            view.GetCamera().SetState(drataVio.town.TownCameraController.STATE_DEFAULT);
        }

        /// <summary>
        /// Does nothing, as does PanCameraToEnd below, so pan requests leave the camera where
        /// ResetCamera put it.
        /// </summary>
        public override void PanCameraToMiddle()
        {
        }

        public override void PanCameraToEnd()
        {
        }
    }
}
