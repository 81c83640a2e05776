/*
 * Runs the group-war town view. It owns a camera controller, put in the battle-start framing on
 * init, and a battle controller, and it defines two battle states on them. A battle goes from
 * BattleStartState to BattlePlayState. Both states hide windows on entry, switch the HUD and hand
 * their data to the matching battle view.
 */
using scene;
using scene.ui;
using UnityEngine;
using drataVio.core;
using drataVio.core.actions;

namespace drataVio.town
{
    public class GroupWarTownCameraController : ATownCameraController
    {
        /// <summary>
        /// The three states share one position and differ in rotation and in the third value, which
        /// drops from 7.2 to 6.5 to 5.8 from start to end.
        /// </summary>
        public static readonly CameraState STATE_BATTLE_START = new CameraState(new Vector3(5.356f, -0.27f, 0.0f), Quaternion.Euler(2.73f, -12.68f, 5.7f), 7.2f);
        public static readonly CameraState STATE_BATTLE_MIDDLE = new CameraState(new Vector3(5.356f, -0.27f, 0.0f), Quaternion.Euler(2.0f, -14.48f, 5.7f), 6.5f);
        public static readonly CameraState STATE_BATTLE_END = new CameraState(new Vector3(5.356f, -0.27f, 0.0f), Quaternion.Euler(1.0f, -15.4f, 5.7f), 5.8f);
    }

    public class GroupWarTownController : AView
    {
        public GroupWarTownCameraController cameraController;
        public battle.GroupWarBattleController battleController;

        #region Init

        protected override void DoInit()
        {
            cameraController.SetState(GroupWarTownCameraController.STATE_BATTLE_START);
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
            protected readonly GroupWarTownController groupWar;

            /// <summary>
            /// Binds the state to Controllers.groupWar and caches that view as a
            /// GroupWarTownController for the helpers below.
            /// </summary>
            protected BaseState(CameraState cameraState)
                : base(Controllers.groupWar, cameraState)
            {
                groupWar = view as GroupWarTownController;
            }

            protected void PrepareBattle()
            {
                // Closes any open window and fullscreen panel before a battle view appears.
                prefabs.Window.HideSilently();
                prefabs.Fullscreen.HideIgnoringHistory();
            }

            protected void UnprepareBattle()
            {
                // Views are hidden first, then Clear removes all units from the battle controller.
                groupWar.battleController.HideViews();
                groupWar.battleController.Clear();
            }
        }

        #endregion

        #region States

        public sealed class BattleStartState : BaseState
        {
            private readonly battle.BattleTargetModel _target;

            public BattleStartState(battle.BattleTargetModel target) : base(GroupWarTownCameraController.STATE_BATTLE_START)
            {
                _target = target;
            }

            /// <summary>
            /// The state object itself serves as its snapshot; its only field is readonly.
            /// </summary>
            public override IViewState MakeSnapshot()
            {
                return this;
            }

            #region Callbacks

            protected override void DoEnter(IViewState origin)
            {
                PrepareBattle();
                UiController.headUpDisplay.Show(HUDView.START);
                groupWar.battleController.ShowStart().SetData(_target);
            }

            protected override void DoLeave(IViewState target)
            {
                // Going straight to play keeps the prepared screen and the units, because
                // BattlePlayState.DoEnter skips PrepareBattle after this state. Leaving for any
                // other state tears the battle down.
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
            /// Passes the battle-start camera state, the same one BattleStartState uses.
            /// </summary>
            public BattlePlayState(GetBattleInfo.Result result) : base(GroupWarTownCameraController.STATE_BATTLE_START)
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
                // After BattleStartState the window and fullscreen panel are already hidden, so
                // preparation is skipped. From any other origin, including null, it runs.
                if (!(origin is BattleStartState)) PrepareBattle();

                UiController.headUpDisplay.Show(HUDView.PLAY);
                groupWar.battleController.ShowPlay().SetData(_result);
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
