/*
 * Runs the outpost town view. It owns an outpost camera controller, set to the battle-start state
 * on init, and an outpost battle controller. It defines a start state and a play state: each
 * closes open panels, switches the HUD and fills the matching battle view.
 */
using scene;
using scene.ui;
using UnityEngine;
using drataVio.core;
using drataVio.core.actions;

namespace drataVio.town
{
    public class OutpostTownCameraController : ATownCameraController
    {
        /// <summary>
        /// Same position in all three states. Rotation and the third value change, the third value
        /// going 6.0, 5.2, 4.4.
        /// </summary>
        public static readonly CameraState STATE_BATTLE_START = new CameraState(new Vector3(6.4f, -0.26f, 0.0f), Quaternion.Euler(2.44f, -16.77f, 5.8f), 6.0f);
        public static readonly CameraState STATE_BATTLE_MIDDLE = new CameraState(new Vector3(6.4f, -0.26f, 0.0f), Quaternion.Euler(1.35f, -17.1f, 5.8f), 5.2f);
        public static readonly CameraState STATE_BATTLE_END = new CameraState(new Vector3(6.4f, -0.26f, 0.0f), Quaternion.Euler(0.4f, -17.22f, 5.8f), 4.4f);
    }

    public class OutpostTownController : AView
    {
        public OutpostTownCameraController cameraController;
        public battle.OutpostBattleController battleController;

        #region Init

        protected override void DoInit()
        {
            cameraController.SetState(OutpostTownCameraController.STATE_BATTLE_START);
        }

        #endregion

        public override ACameraController GetCamera()
        {
            return cameraController;
        }

        public battle.ABattleController GetBattle()
        {
            return battleController;
        }

        #region State base class

        public abstract class BaseState : AViewState
        {
            protected readonly OutpostTownController outpost;

            protected BaseState(CameraState cameraState) : base(Controllers.outpost, cameraState)
            {
                // The view comes from Controllers.outpost and is kept typed as
                // OutpostTownController for the helpers below.
                outpost = view as OutpostTownController;
            }

            protected void PrepareBattle()
            {
                // Clears the screen of an open window and fullscreen panel before the battle view
                // shows.
                prefabs.Window.HideSilently();
                prefabs.Fullscreen.HideIgnoringHistory();
            }

            protected void UnprepareBattle()
            {
                // Teardown order: hide the battle views, then Clear removes every unit.
                outpost.battleController.HideViews();
                outpost.battleController.Clear();
            }
        }

        #endregion

        #region States

        public sealed class BattleStartState : BaseState
        {
            private readonly battle.BattleTargetModel _target;

            public BattleStartState(battle.BattleTargetModel target) : base(OutpostTownCameraController.STATE_BATTLE_START)
            {
                _target = target;
            }

            public override IViewState MakeSnapshot()
            {
                // The state itself is returned as its snapshot, holding only its readonly target.
                return this;
            }

            #region Callbacks

            protected override void DoEnter(IViewState origin)
            {
                PrepareBattle();
                UiController.headUpDisplay.Show(HUDView.START);
                outpost.battleController.ShowStart().SetData(_target);
            }

            protected override void DoLeave(IViewState target)
            {
                // A move on to BattlePlayState keeps the battle as prepared. Every other target
                // triggers UnprepareBattle.
                var next = target as BattlePlayState;
                if (next != null) return;

                UnprepareBattle();
            }

            #endregion
        }

        public sealed class BattlePlayState : BaseState
        {
            private readonly GetBattleInfo.Result _result;

            /// <summary>
            /// Uses the battle-start camera state, the same one as BattleStartState.
            /// </summary>
            public BattlePlayState(GetBattleInfo.Result result) : base(OutpostTownCameraController.STATE_BATTLE_START)
            {
                _result = result;
            }

            public override IViewState MakeSnapshot()
            {
                return this;
            }

            #region Callbacks

            protected override void DoEnter(IViewState origin)
            {
                // Coming from BattleStartState the panels are already closed, so PrepareBattle is
                // skipped. Any other origin, or null, prepares first.
                if (!(origin is BattleStartState)) PrepareBattle();

                UiController.headUpDisplay.Show(HUDView.PLAY);
                outpost.battleController.ShowPlay().SetData(_result);
            }

            protected override void DoLeave(IViewState target)
            {
                UnprepareBattle();
            }

            #endregion
        }

        #endregion
    }
}
