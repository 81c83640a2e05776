/*
 * Challenge-mode battle controller that switches between the start and play views and drives the
 * challenge camera through its three fixed battle poses.
 */
using battle.play;
using battle.start;
using drataVio.core;
using drataVio.town;
using UnityEngine;

namespace battle {
    public class ChallengeBattleController : ABattleController {
        public override BattlePlayController ShowPlay() {
            // Hiding both views first leaves only the play view active; it is returned so the
            // caller can hand it data.
            HideViews();
            battlePlay.gameObject.SetActive(true);
            return battlePlay;
        }

        public override BattleStartController ShowStart() {
            HideViews();
            battleStart.gameObject.SetActive(true);
            return battleStart;
        }

        public override void HideViews() {
            battlePlay.SetActive(false);
            battleStart.SetActive(false);
        }

        public override void Clear() {
            // Only units are removed here; which view is visible is left as it is.
            RemoveAllUnits();
        }

        public override bool IsActive() {
            // The battle counts as active while either of its two views is shown.
            return battlePlay.gameObject.activeSelf || battleStart.gameObject.activeSelf;
        }

        public override void ResetCamera() {
            // Jumps straight to the start pose, whereas the two pan methods move toward the middle
            // and end poses.
            view.GetCamera().SetState(ChallengeTownCameraController.STATE_BATTLE_START);
        }

        public override void PanCameraToMiddle() {
            view.GetCamera().PanTo(ChallengeTownCameraController.STATE_BATTLE_MIDDLE);
        }

        public override void PanCameraToEnd() {
            view.GetCamera().PanTo(ChallengeTownCameraController.STATE_BATTLE_END);
        }
    }
}
