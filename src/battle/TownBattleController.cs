/*
 * Battle controller for the player's own town. It adds a third view, battle defense, alongside
 * start and play. Each Show method hides all three views before turning one on, and IsActive
 * counts all three. Every camera call aims at the same default town state.
 */
using drataVio.core;
using UnityEngine;
using battle.defense;
using battle.play;
using battle.start;

namespace battle
{
    public class TownBattleController : ABattleController
    {
        [Header("TownBattleController specific")]
        public BattleDefenseController battleDefense;
        /// <summary>
        /// Toggled only through EnableFillFighters, independently of which view is showing.
        /// </summary>
        public GameObject fillFighters;

        #region Shortcuts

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

        /// <summary>
        /// Uses the same hide-then-show pattern as ShowPlay and ShowStart, here for the defense
        /// view.
        /// </summary>
        public BattleDefenseController ShowDefense()
        {
            HideViews();
            battleDefense.gameObject.SetActive(true);

            return battleDefense;
        }

        #endregion

        public void EnableFillFighters(bool enable)
        {
            fillFighters.SetActive(enable);
        }

        public override void HideViews()
        {
            battlePlay.SetActive(false);
            battleStart.SetActive(false);
            // The defense view has to be hidden here too, or it would stay up when another view is
            // shown.
            battleDefense.SetActive(false);
        }

        public override void Clear()
        {
            RemoveAllUnits();
        }

        public override bool IsActive()
        {
            return battlePlay.gameObject.activeSelf || battleStart.gameObject.activeSelf || battleDefense.gameObject.activeSelf;
        }

        public override void ResetCamera()
        {
            view.GetCamera().SetState(drataVio.town.TownCameraController.STATE_DEFAULT);
        }

        public override void PanCameraToMiddle()
        {
            view.GetCamera().PanTo(drataVio.town.TownCameraController.STATE_DEFAULT);
        }

        public override void PanCameraToEnd()
        {
            view.GetCamera().PanTo(drataVio.town.TownCameraController.STATE_DEFAULT);
        }
    }
}
