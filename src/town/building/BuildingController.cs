/*
 * Per-building component that ties the building's model to its visuals. On enable it subscribes to
 * town, ware and map change events. On each town change it reads the building model, refreshes the
 * stage, construction and sign handlers, and while an upgrade is pending starts a timer that feeds
 * progress to the signs and construction. SetSimple is the event-free mode: it unsubscribes and
 * shows a given level with all signs hidden. Init creates the signs and finds the optional sibling
 * handlers once, before either path.
 */
using drataVio;
using drataVio.core;
using drataVio.models;
using drataVio.models.profiles;
using prefabs;
using prefabs.ui;
using UnityEngine;
using UnityEngine.EventSystems;

namespace town.building {
    public class BuildingController : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler {
        public BuildingSignsHandler buildingSignsPrefab;
        public Vector3 buildingSignsPosition;

        private BuildingStageHandler _stage;
        private BuildingConstructionHandler _construction;
        private BuildingWaresHandler _wares;
        private BuildingTransportHandler _transport;

        private int _level;
        /// <summary>
        /// Level when the pending upgrade began; 0 or less means the upgrade is the first
        /// construction.
        /// </summary>
        private int _levelBeforeNext;
        /// <summary>
        /// Full length of the pending upgrade in seconds, the divisor for progress.
        /// </summary>
        private double _totalNextSeconds;
        private TimerController.Timer _timer;
        /// <summary>
        /// Holds the previous Refresh's _hasNext so a just-finished upgrade can be detected.
        /// </summary>
        private bool _hadNext;
        private bool _hasNext;
        private bool _initialized;
        /// <summary>
        /// Whether handlers are subscribed; pointer input is ignored while false, as in SetSimple
        /// mode.
        /// </summary>
        private bool _registered;

        public BuildingSignsHandler Signs { get; private set; }

        private void OnEnable() {
            Register();
        }

        private void OnDisable() {
            Unregister();
        }

        public void OnPointerClick(PointerEventData eventData) {
            if (!_registered) {
                return;
            }

            // Opens the upgrade page for the building type, which is the GameObject name.
            Window.Show<BuildingUpgradePage>(p => p.SetType(name));
        }

        public void OnPointerEnter(PointerEventData eventData) {
            if (!_registered) {
                return;
            }

            Hover();
        }

        public void OnPointerExit(PointerEventData eventData) {
            if (!_registered) {
                return;
            }

            Unhover();
        }

        private void Hover() {
        }

        public void Unhover() {
        }

        /// <summary>
        /// Calls to this method are compiled only when one of the three symbols is defined; in
        /// other builds they are dropped.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_WEBGL")]
        [System.Diagnostics.Conditional("UNITY_STANDALONE")]
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        private void DoHoverOrUnhover(bool hover) {
            if (_construction) {
                BuildingHighlighter.UpdateMaterial(_construction.area, hover);
                BuildingHighlighter.UpdateMaterial(_construction.stages, hover);
            }
            // _stage is used without a check, so a BuildingStageHandler must be present.
            BuildingHighlighter.UpdateMaterial(_stage.stages, hover);
        }

        public void Register() {
            // Repeated OnEnable or Register calls do not subscribe a second time.
            if (_registered) {
                return;
            }

            // Init runs before subscribing so the handler checks below see the found components.
            Init();
            Town.Changed += Refresh;
            if (_wares) {
                Wares.Changed += _wares.AdjustSign;
            }

            if (_transport) {
                Map.Changed += _transport.AdjustSign;
            }

            _registered = true;
        }

        private void Unregister() {
            if (!_registered) {
                return;
            }

            Town.Changed -= Refresh;
            if (_wares) {
                Wares.Changed -= _wares.AdjustSign;
            }

            if (_transport) {
                Map.Changed -= _transport.AdjustSign;
            }

            _registered = false;
        }

        public void SetSimple(int level) {
            Init();
            // Unsubscribes so later town changes do not overwrite the fixed level.
            Unregister();
            ClearTimer();

            _level = level;
            Signs.HideAll();
            _stage.Refresh(_level);
            if (_construction) {
                _construction.Refresh(_level == 0, false);
            }

            if (_wares) {
                _wares.Hide();
            }

            if (_transport) {
                _transport.Hide();
            }
        }

        public void SetSimple(IUserProfileable userProfileable) {
            // A building missing from the profile gets level 0, which hides all stages and shows
            // the empty plot.
            userProfileable.builtBuildings.TryGetValue(name, out var level);
            SetSimple(level);
        }

        private void Init() {
            if (_initialized) {
                return;
            }

            _initialized = true;
            // The signs are created as a child at the configured local position.
            Signs = Instantiate(buildingSignsPrefab, transform);
            Signs.Init(name, buildingSignsPosition);

            _stage = GetComponent<BuildingStageHandler>();
            _construction = GetComponent<BuildingConstructionHandler>();
            _wares = GetComponent<BuildingWaresHandler>();
            _transport = GetComponent<BuildingTransportHandler>();

            // At most one resource sign behaviour is wired; wares win over transport when both
            // exist. Wares signs use the money icon, transport signs the building's own name.
            if (_wares) {
                Signs.SetResourceTexture("money");
                Signs.SetResourceClickCallback(_wares.TransferWares);
                _wares.sign = Signs.resourceSign;
                _wares.signRenderer = Signs.meshRenderer;
            }
            else if (_transport) {
                Signs.SetResourceTexture(name);
                Signs.SetResourceClickCallback(_transport.UnloadTransport);
                _transport.sign = Signs.resourceSign;
                _transport.signRenderer = Signs.meshRenderer;
            }
        }

        public void Refresh() {
            // Any old timer is dropped first; BeginNext starts a new one if an upgrade is still
            // pending.
            ClearTimer();

            var building = Models.town.buildings[name];
            _level = building.level;
            Town.NextEntry newNext = building.GetNext();
            _hadNext = _hasNext;
            _hasNext = newNext != null;

            _stage.Refresh(building.level);
            if (_construction) {
                _construction.Refresh(building.level <= 0, _hasNext);
                // An upgrade pending last time and gone now, with the building at level 1, means
                // first construction has just ended, so the finish effect plays.
                if (_hadNext && !_hasNext && building.level == 1) {
                    _construction.Finish();
                }
            }

            var buildable = Models.town.MayUpgrade(building) == Town.FailureReason.None;
            // A level 0 building that may be upgraded shows the build sign; a built one shows the
            // upgrade sign only when the upgrade costs no coins.
            var instabuildable = building.level <= 0 && buildable;
            var instabuildingable = building.level > 0 && buildable && Models.town.IsCoinlessUpgrade(building);

            Signs.Refresh(instabuildable, instabuildingable, _hasNext);
            if (!_hasNext) {
                return;
            }

            BeginNext(building.level, building.GetNext());
        }


        private void BeginNext(int oldLevel, Town.NextEntry next) {
            _totalNextSeconds = (next.dtEnd - next.dtStart).TotalSeconds;
            if (_construction && oldLevel <= 0) {
                _construction.Begin();
                // For first construction the percentage is shown at once from the server clock;
                // e.g. 150 of 600 seconds left gives 1 - 0.25 = 0.75.
                double secondsRemaining = (next.dtEnd - App.ServerNow).TotalSeconds;
                double progress = 1d - (secondsRemaining / _totalNextSeconds);
                Signs.Progress(progress);
            }

            ClearTimer();

            _levelBeforeNext = oldLevel;
            // Registers a timer ending at dtEnd, given ProgressNext and ClearTimer as callbacks.
            _timer = TimerController.RegisterTimer(next.dtEnd, ProgressNext, 1, ClearTimer);
        }

        private void ProgressNext(double remaining) {
            // Ticks are ignored once no upgrade is pending.
            if (!_hasNext) {
                return;
            }

            // E.g. 300 of 600 seconds remaining gives 0.5; construction stages only move for first
            // construction.
            double progress = (1d - (remaining / _totalNextSeconds));
            Signs.Progress(progress);
            if (_construction && _levelBeforeNext <= 0) {
                _construction.Progress(progress);
            }
        }

        private void ClearTimer() {
            // Safe to call when no timer is running.
            if (_timer == null) {
                return;
            }

            TimerController.DeregisterTimer(_timer);
            _timer = null;
        }

        public RenderCamDefinition GetCurrentRenderCamDefinition() {
            return _stage.GetCurrentRenderCamDefinition();
        }

        public GameObject GetStage(int level) {
            // Which stage is returned depends on the building's configured max level.
            return _stage.GetStage(level, Models.con.buildings[name].maxLevel);
        }
    }
}
