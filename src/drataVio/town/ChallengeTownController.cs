/*
 * Challenge view that owns the camera and battle controllers and defines view states for the
 * battle start screen and the battle play screen. Both states use the start camera pose. Entering
 * a state hides windows and fullscreen panels, shows the matching HUD and passes the state's data
 * to the battle controller; leaving it tears the battle down. Going from start to play keeps the
 * prepared battle, because the start state skips teardown when it leaves for play and the play
 * state skips preparation when it arrives from start.
 */
using battle;
using drataVio.core.actions;
using prefabs;
using scene;
using scene.ui;

namespace drataVio.town {
    public class ChallengeTownController : AView {
        public ChallengeTownCameraController cameraController;
        public ChallengeBattleController battleController;

        protected override void DoInit() {
            // The camera starts at the battle start pose when the view is initialised.
            cameraController.SetState(ChallengeTownCameraController.STATE_BATTLE_START);
        }

        public override ACameraController GetCamera() {
            return cameraController;
        }

        public ABattleController GetBattle() {
            return battleController;
        }

        #region States

        public abstract class BaseState : AViewState {
            protected readonly ChallengeTownController challenge;

            protected BaseState(CameraState cameraState) : base(Controllers.challenge, cameraState) {
                // The base constructor sets view from Controllers.challenge; the as-cast gives
                // null if that object is not a ChallengeTownController.
                challenge = view as ChallengeTownController;
            }

            protected void PrepareBattle() {
                // Clears windows and fullscreen panels before a battle view is shown.
                Window.HideSilently();
                Fullscreen.HideIgnoringHistory();
            }

            protected void UnprepareBattle() {
                // Hides both battle views and removes all units.
                challenge.battleController.HideViews();
                challenge.battleController.Clear();
            }

        }

        public sealed class BattleStartState : BaseState {
            private readonly BattleTargetModel _target;

            public BattleStartState(BattleTargetModel target) : base(ChallengeTownCameraController.STATE_BATTLE_START) {
                _target = target;
            }

            public override IViewState MakeSnapshot() {
                // The snapshot is this same instance, so returning to it reuses the stored target.
                return this;
            }

            protected override void DoEnter(IViewState origin) {
                PrepareBattle();
                UiController.headUpDisplay.Show(HUDView.START);
                challenge.battleController.ShowStart().SetData(_target);
            }

            protected override void DoLeave(IViewState target) {
                // Keeps the battle set up when the next state is play, so play can take it over.
                if (!(target is BattlePlayState)) {
                    UnprepareBattle();
                }
            }
        }

        public sealed class BattlePlayState : BaseState {
            private readonly GetBattleInfo.Result _result;

            public BattlePlayState(GetBattleInfo.Result result) : base(ChallengeTownCameraController.STATE_BATTLE_START) {
                _result = result;
            }

            public override IViewState MakeSnapshot() {
                return this;
            }

            protected override void DoEnter(IViewState origin) {
                // Coming from the start state, the battle is already prepared.
                if (!(origin is BattleStartState)) {
                    PrepareBattle();
                }
                UiController.headUpDisplay.Show(HUDView.PLAY);
                challenge.battleController.ShowPlay().SetData(_result);
            }

            protected override void DoLeave(IViewState target) {
                UnprepareBattle();
            }
        }

        #endregion
    }
}
