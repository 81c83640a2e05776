/*
 * Runs the NPC town view. It holds a camera controller set to the battle-start state on init and
 * an NPC battle controller, and it defines two battle states on them. BattleStartState shows the
 * start HUD and start view. BattlePlayState shows the play HUD and play view, built from a
 * battle-info result.
 */
using scene;
using scene.ui;
using UnityEngine;
using drataVio.core;
using drataVio.core.actions;

namespace drataVio.town
{
    public class NpcTownCameraController : ATownCameraController
    {
        /// <summary>
        /// Unlike the middle and end states, the start state uses the zero position, no rotation
        /// and a third value of 15.
        /// </summary>
        public static readonly CameraState STATE_BATTLE_START = new CameraState(Vector3.zero, Quaternion.identity, 15.0f);
        public static readonly CameraState STATE_BATTLE_MIDDLE = new CameraState(new Vector3(3.54f, -0.16f, 8.03f), Quaternion.Euler(2.56f, -16.6f, 5.7f), 8.0f);
        public static readonly CameraState STATE_BATTLE_END = new CameraState(new Vector3(3.54f, -0.16f, 8.03f), Quaternion.Euler(1.57f, -16.6f, 5.7f), 6.5f);
    }

    public class NpcTownController : AView
    {
        public NpcTownCameraController cameraController;
        public battle.NpcBattleController battleController;

        #region Init

        protected override void DoInit()
        {
            cameraController.SetState(NpcTownCameraController.STATE_BATTLE_START);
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
            protected readonly NpcTownController npc;

            protected BaseState(CameraState cameraState)
                : base(Controllers.npc, cameraState)
            {
                // Caches the view given as Controllers.npc, cast to NpcTownController, so the
                // helpers can reach its battle controller.
                npc = view as NpcTownController;
            }

            protected void PrepareBattle()
            {
                // Hides any window and fullscreen panel so the battle view is not covered.
                prefabs.Window.HideSilently();
                prefabs.Fullscreen.HideIgnoringHistory();
            }

            protected void UnprepareBattle()
            {
                // Hides the views before Clear removes the units.
                npc.battleController.HideViews();
                npc.battleController.Clear();
            }
        }

        #endregion

        #region States

        public sealed class BattleStartState : BaseState
        {
            private readonly battle.BattleTargetModel _target;

            public BattleStartState(battle.BattleTargetModel target) : base(NpcTownCameraController.STATE_BATTLE_START)
            {
                _target = target;
            }

            public override IViewState MakeSnapshot()
            {
                // Returns the state itself as its snapshot; its target field never changes after
                // construction.
                return this;
            }

            #region Callbacks

            protected override void DoEnter(IViewState origin)
            {
                PrepareBattle();
                UiController.headUpDisplay.Show(HUDView.START);
                npc.battleController.ShowStart().SetData(_target);
            }

            protected override void DoLeave(IViewState target)
            {
                // Only a move into BattlePlayState skips teardown, keeping the units and hidden
                // panels for the play phase. Any other target hides the views and clears the
                // units.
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
            /// Starts from the same battle-start camera state as BattleStartState.
            /// </summary>
            public BattlePlayState(GetBattleInfo.Result result) : base(NpcTownCameraController.STATE_BATTLE_START)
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
                // A play state entered from BattleStartState finds the panels already hidden. From
                // any other origin, null included, PrepareBattle runs first.
                if (!(origin is BattleStartState)) PrepareBattle();

                UiController.headUpDisplay.Show(HUDView.PLAY);
                npc.battleController.ShowPlay().SetData(_result);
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
