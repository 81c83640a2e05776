/*
 * Runs the scripted tutorial as a chain of RSG promises. StartIntro calls Prepare to put the HUD,
 * cameras, battle controllers and town into intro mode. Promise.Sequence then runs each step in
 * order, starting the next only when the previous step's promise resolves. Most steps show a guide
 * message or overlay and return App.promiseTimer.WaitUntil, which polls its predicate until it
 * returns true. Steps pause either on the shared _waiting flag, cleared by Continue from the
 * guide's button, or on _camReady, set by the map camera's ready event. Cleanup undoes what
 * Prepare changed, whether the sequence finishes or fails.
 */
using scene;
using drataVio;
using drataVio.models.types;
using static drataVio.models.Map;
using drataVio.map;
using System.Collections.Generic;
using System;
using System.Linq;
using scene.audio;
using drataVio.core;
using UnityEngine;
using RSG;
using UnityEngine.Events;
using drataVio.town;
using battle;
using battle.start;
using battle.play;
using town.environment;
using drataVio.models;
using scene.ui;
using scene.transitions;
using drataVio.models.profiles;
using prefabs.ui.hud;

namespace prefabs.intro
{
    public class IntroController : MonoBehaviour
    {
        [SerializeField] private HeadUpDisplayController _hud;
        [SerializeField] private IntroHud _introHud;
        [SerializeField] private IntroGuide _introGuide;
        [SerializeField] private GameObject _barracks;
        [SerializeField] private GameObject _dynamicShips;
        [SerializeField] private ShipConstruction _shipConstrution;
        [SerializeField] private TownController town;
        [SerializeField] private MapController map;
        [SerializeField] private BattleStartController battleStartController;
        [SerializeField] private BattlePlayController battlePlayController;

        /// <summary>
        /// Set by Wait and cleared by Continue; steps that wait for the player poll this flag and
        /// resolve once it turns false.
        /// </summary>
        private bool _waiting;
        /// <summary>
        /// Holds the BUILDING_LEVEL setting as it was before the intro, so Cleanup can restore it
        /// after Prepare switches it off.
        /// </summary>
        private bool _levelSetting;
        /// <summary>
        /// Reset to false just before each map pan and set by MapCameraReady, so a step only
        /// resolves after its own pan has finished.
        /// </summary>
        private bool _camReady;
        /// <summary>
        /// Chosen in BattlePrepare and read again in MapColoring to find the same sector on the
        /// map, so the battle steps must run before the map steps.
        /// </summary>
        private drataVio.models.Map.Sector _sector;
        private bool _running;

        public bool IsRunning () {
            return _running;
            }

        /// <summary>
        /// completeDelegate is called only when every step succeeds; if a step fails,
        /// CleanupWithError runs instead and the delegate is never called.
        /// </summary>
        public void StartIntro(Action completeDelegate)
        {
			_running = true;
			Prepare();
			// The step order matters: the battle steps fill in _sector for MapColoring, and the
			// map steps depend on _camReady being reset by each pan.
			Promise.Sequence(
                Welcome,
                BuildingMenu,
                BuildingRepair,
                BattlePrepare,
                BattleWaitForUI,
                BattleUnitsHint,
                BattleStart,
                MapSector,    
                MapColoring,
                MapRegion,
                MapDefault,
                Recruit,                              
				Switch,
				QuestHint,
                QuestMoveIcon
            ).Then(() => {
                Cleanup();
                completeDelegate();
            }).Catch(CleanupWithError).Done();
        }

        private void Prepare()
        {
            _hud.Show(HUDView.INTRO);
            // These layers are ignored while the intro runs; Cleanup unignores the same two
            // layers.
            town.cameraController.IgnoreLayers("ignoreDuringVisitAndIntro");
            town.cameraController.IgnoreLayers("UI");
            _waiting = false;
            _levelSetting = Settings.BUILDING_LEVEL.IsEnabled();
            Settings.BUILDING_LEVEL.SetValue(false);

            _camReady = false;
            // Subscribed here and removed in Cleanup, so running the intro again does not leave a
            // second handler attached.
            map.camera.OnCameraReady += MapCameraReady;

            battleStartController.PrepareForIntro(true);
            battlePlayController.PrepareForIntro(true);
            // Shows the BattleReport screen with a callback that sets its intro flag, then hides
            // it again; Cleanup repeats this with false.
            Fullscreen.Show<BattleReport>((p) => {
                p.PrepareForIntro(true);
            });
            Fullscreen.Hide();
            town.PrepareForIntro(true);

            Controllers.specialEvents.PrepareForIntro(true);

            // The barracks stay hidden until QuestHint shows them; the dynamic ships stay hidden
            // until Cleanup.
            _barracks.SetActive(false);
            _dynamicShips.SetActive(false);
            _introGuide.Init ();
        }

        public void Cleanup()
        {
            _hud.Show(HUDView.MAIN);
            town.cameraController.UnignoreLayers("ignoreDuringVisitAndIntro");
            town.cameraController.UnignoreLayers("UI");
            // Puts back the value saved in Prepare rather than forcing the setting on.
            Settings.BUILDING_LEVEL.SetValue(_levelSetting);

            map.camera.OnCameraReady -= MapCameraReady;

            battleStartController.PrepareForIntro(false);
            battlePlayController.PrepareForIntro(false);
            Fullscreen.Show<BattleReport>((p) => {
                p.PrepareForIntro(false);
            });
            Fullscreen.Hide();
            town.PrepareForIntro(false);

            Controllers.specialEvents.PrepareForIntro(false);

            _barracks.SetActive(true);
            _dynamicShips.SetActive(true);
            _introGuide.SetActive (false);
            HudAnimationLeft.MakeHalfOpen ();
            _running = false;
			}
        
         /// <summary>
         /// Reports the exception message to the client error action and logs it, then resets both
         /// cameras to their default state before the normal Cleanup runs.
         /// </summary>
         private void CleanupWithError(Exception ex)
        {
            new drataVio.core.actions.ReportClientError(new Dictionary<string, string>() {{"IntroException", ex.Message}}).Run();
            Debug.LogError(ex.Message.Color("#ff3333"));
            town.cameraController.SetState(TownCameraController.STATE_DEFAULT);
            map.camera.SetState(MapCameraStates.DEFAULT);
            Cleanup();
        }

        private void Wait()
        {
            _waiting = true;
        }

        /// <summary>
        /// Public so the guide's button handler can release whichever step is waiting on _waiting.
        /// </summary>
        public void Continue()
        {
            _waiting = false;
        }

        private void MapCameraReady(Camera camera)
        {
            _camReady = true;
        }

        private IPromise Welcome()
        {
            town.cameraController.SetActive(true);
            // Jumps straight to the intro start camera state with no pan.
            Transitions.InstantTo(new TownController.Intro(TownCameraController.STATE_INTRO_START), null);
            Wait();
            _introGuide.Show(Models.i18n.Get("intro.welcome", "name", Models.user.name), IntroMessage.MsgPosition.Bottom);
            return App.promiseTimer.WaitUntil((timeData) =>
            {
                return !_waiting;
            });
        }

        /// <summary>
        /// The build animation lasts four seconds: at 2 s elapsed the progress is 0.5, and at 4 s
        /// or later Finish is called once and the promise resolves.
        /// </summary>
        private IPromise BuildingRepair()
        {
            _introGuide.Hide();

            Transitions.PanReplace(new TownController.Intro(TownCameraController.STATE_INTRO_SHIP), null);
            _shipConstrution.SetActive(true);
            _shipConstrution.Begin(true);
            return App.promiseTimer.WaitUntil((timeData) =>
            {
                float duration = timeData.elapsedTime / 4f;
                _shipConstrution.Progress(duration, true);
                if (duration < 1f)
                {
                    return false;
                }
                _shipConstrution.Finish();
                return true;
            });
        }

        private IPromise BuildingMenu()
        {
            Wait();
            _introGuide.Show(Models.i18n.Get("intro.building"), IntroMessage.MsgPosition.Left);
            Wait();
            _introHud.ShowOverlay(IntroOverlay.OverlayType.BuildMenu);

            return App.promiseTimer.WaitUntil((timeData) =>
            {
                if(!_waiting)
                {
                    _introHud.HideCurrentOverlay();
                }
                return !_waiting;
            });
        }

        private IPromise BattlePrepare()
        {
            Wait();
            _introGuide.Show(Models.i18n.Get("intro.battle"), IntroMessage.MsgPosition.Bottom);

            return App.promiseTimer.WaitUntil((timeData) =>
            {
                if(!_waiting)
                {
                    // First throws if every sector is liberated or already has an active battle.
                    // The chosen sector's units and positions become an NPC battle target at
                    // regional level 1.
                    _sector = Models.map.sectors.First(x => !x.isLiberated && !x.IsBattleActive());
                    BattleTargetModel intro = new BattleTargetModel(_sector.sectorID, NpcProfile.Regional(1), _sector.units, _sector.positions, "default");
                    _introGuide.Hide();

                    Transitions.FadeTo(new NpcTownController.BattleStartState(intro), null);
                    return true;
                }
                return false;
            });
        }

        private IPromise BattleWaitForUI()
        {
            _shipConstrution.SetActive(false);
            return App.promiseTimer.WaitUntil((timeData) =>
            {
                // Resolves only once the battle start UI is actually active, so the next step's
                // unit placement does not run before the battle screen exists.
                return _hud.battleStart.activeSelf;
            });
        }

        private IPromise BattleUnitsHint()
        {
            // HUDView values are combined as flags here, showing the start view together with the
            // intro view until the player continues.
            _hud.Show(HUDView.START | HUDView.INTRO);
            Wait();
            _introGuide.Show(Models.i18n.Get("intro.units"), IntroMessage.MsgPosition.Center);
            battleStartController.EnableFightOverlay(true);
            // Places a trooper in the first free slot, so the battle can start without any player
            // input.
            battleStartController.OnUnitPageSubmit(battleStartController.GetFirstUnusedPosition(), "trooper", Models.town.battleUnits["trooper"]);
 
            return App.promiseTimer.WaitUntil((timeData) =>
            {
                if (!_waiting)
                {
                    _hud.Show(HUDView.START);
                    return true;
                }
                return false;
            });
        }

        private IPromise BattleStart()
        {
            Wait();
            // Presses the start button through its click event, just as a player would; the step
            // then waits for Continue.
            UiController.battleStart.startButton.onClick.Invoke();
            battleStartController.EnableFightOverlay(false);
            return App.promiseTimer.WaitUntil((timeData) =>
            {
                return !_waiting;
            });

        }

        private IPromise MapSector()
        {
            _hud.Show(HUDView.INTRO);
            _introGuide.Hide();
            _introHud.HideCurrentOverlay();
            _camReady = false;
            // ShowIterationRegionDetails is called straight after the pan begins; the step
            // resolves only when the camera reports it is ready.
            Transitions.PanReplace(new MapState.Intro(MapCameraStates.INTRO_1), null);
            map.ShowIterationRegionDetails();

            return App.promiseTimer.WaitUntil((timeData) =>
            {
                return _camReady;
            });
        }

        private IPromise MapColoring()
        {  
            _hud.Show(HUDView.INTRO);   
            int flashCounter = 0;
            float lastFlash = 0f;
            bool isBattledColor = true;

            // Finds the region whose ID equals the user's iteration and takes the sector with the
            // battle's sector ID from it.
            var sector = map.mapRegions.regions.FirstOrDefault(x => x.regionID == Models.user.iteration).sectors[_sector.sectorID];
            return App.promiseTimer.WaitUntil((timeData) =>
            {
                // Toggles the colour at most nine times, each time more than 0.2 s after the last,
                // starting with the conquered colour. Flips 1, 3, 5, 7 and 9 set conquered, so the
                // sector ends on the conquered colour. The step always resolves after 3 s, which
                // leaves room for the nine flips of about 1.8 s.
                if (flashCounter < 9 && (timeData.elapsedTime - lastFlash) > 0.2f)
                {
                    if (isBattledColor)
                    {
                        sector.SetColor(MapColors.conqueredSector);
                        isBattledColor = false;
                    }
                    else
                    {
                        sector.SetColor(MapColors.battledSector);
                        isBattledColor = true;
                    }
                    lastFlash = timeData.elapsedTime;
                    flashCounter++;
                }
                if (timeData.elapsedTime > 3f)
                {
                    return true;
                }
                return false;
            });
        }

        private IPromise MapRegion()
        {
            _hud.Show(HUDView.INTRO);
            _camReady = false;
            // Region details are hidden before the pan to the second intro camera state.
            map.HideIterationRegionDetails();            
            Transitions.PanReplace(new MapState.Intro(MapCameraStates.INTRO_2), null);

            return App.promiseTimer.WaitUntil((timeData) =>
            {
                return _camReady;
            });
        }

        private IPromise MapDefault()
        {
            _hud.Show(HUDView.INTRO);
            _camReady = false;
            Transitions.PanReplace(new MapState.Intro(MapCameraStates.INTRO_3), null);

            return App.promiseTimer.WaitUntil((timeData) =>
            {
                return _camReady;
            });
        }

        private IPromise Recruit()        
        {
            _hud.Show(HUDView.INTRO);
            Wait();
            _introGuide.Show(Models.i18n.Get("intro.recruit"), IntroMessage.MsgPosition.Left);
            _introHud.ShowOverlay(IntroOverlay.OverlayType.Recruit);

            return App.promiseTimer.WaitUntil((timeData) =>
            {
                if (!_waiting)
                {
                    _introHud.HideCurrentOverlay();
                    return true;
                }
                return false;
            });
        }

		private IPromise Switch()
		{
            _hud.Show(HUDView.INTRO);
			Wait();
			_introGuide.Show(Models.i18n.Get("intro.map"), IntroMessage.MsgPosition.Left);
			_introHud.ShowOverlay(IntroOverlay.OverlayType.MapSwitch);

			return App.promiseTimer.WaitUntil((timeData) =>
			{
				if (!_waiting)
				{
                    _introHud.HideCurrentOverlay();
                    // Leaves the map by going back one transition without animation, so the quest
                    // steps run in the town.
                    Transitions.BackInstant();
					return true;
				}
				return false;
			});
		}

        private IPromise QuestHint() {
            _hud.Show (HUDView.INTRO);
            // The barracks hidden in Prepare reappear here so the quest overlay has something to
            // point at.
            _barracks.SetActive (true);
            _introHud.ShowOverlay (IntroOverlay.OverlayType.QuestMenu);
            Wait();
            _introGuide.Show (Models.i18n.Get ("intro.quest"), IntroMessage.MsgPosition.Right);
            return App.promiseTimer.WaitUntil((timeData) =>
            {
                return !_waiting;
            });
        }

		private IPromise QuestMoveIcon()
		{
			_hud.Show(HUDView.INTRO);
			return App.promiseTimer.WaitUntil((timeData) =>
			{
				// The guide fades over 0.85 s: at 0.425 s the progress is 0.5 and alpha is 0.5.
				// Mathf.Lerp clamps progress above 1, so alpha stays at 0 until the overlay is
				// hidden and the step resolves.
				float progress = timeData.elapsedTime / 0.85f;
                _introGuide.Fade(progress);
                if (progress >= 1f)
                {					
					_introHud.HideCurrentOverlay();
					return true;
				}
				return false;
			});
		}
	}
}
