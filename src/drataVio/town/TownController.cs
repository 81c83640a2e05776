/*
 * Runs the town view through nested view states: default, intro, battle defense, battle start,
 * battle play and visiting another town. The states' DoEnter and DoLeave switch the HUD layout,
 * the active camera (the town camera or the Cinemachine brain) and whether buildings and
 * environment show the local user or another profile. VisitTown and ResetTownVisit work as a pair.
 * The first ignores the visit layers, records the owner and puts buildings into a simple display
 * of that profile. The second unignores those layers, re-registers buildings and environment and
 * refreshes special events. The battle states set the current battle controller in their
 * constructors, and BaseState's battle helpers read it.
 */
using System;
using Cinemachine;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using town.building;
using town.environment;
using prefabs;
using prefabs.specialEvents;
using scene;
using scene.ui;
using UnityEngine;
using UnityEngine.EventSystems;
using battle;

namespace drataVio.town
{
	public class TownController : AView
	{
		#region STATES
		/// <summary>
		/// The constructor takes the view from Controllers.town and casts it with "as", so town is
		/// null if that view is not a TownController.
		/// </summary>
		public abstract class BaseState : AViewState
		{
			protected readonly TownController town;
			
			protected BaseState(CameraState cameraState) : base(Controllers.town, cameraState)
			{
				this.town = this.view as TownController;
			}

			/// <summary>
			/// PrepareBattle hides the window and fullscreen layers, the latter without recording
			/// history, and hides the citizens; UnprepareBattle undoes the battle side.
			/// </summary>
			protected void PrepareBattle()
			{
				Window.HideSilently();
				Fullscreen.HideIgnoringHistory();
				town.environment.HideCitizens();
			}

			protected void UnprepareBattle()
			{
				// This uses the controller set by the state's constructor, and it shows the
				// citizens of Models.user, not of any visited owner.
				town.GetBattleController().HideViews();
				town.GetBattleController().Clear();
				town.environment.ShowCitizens(Models.user);
			}
		}

		public sealed class DefaultState : BaseState
		{
			public DefaultState() : base(TownCameraController.STATE_DEFAULT)
			{
			}

			protected override void DoEnter(IViewState origin)
			{
				UiController.headUpDisplay.Show(global::scene.ui.HUDView.MAIN);
				UiController.headUpDisplay.SetToggleMapButton(prefabs.ui.hud.ToggleMapButtonTarget.MAP);
			}

			protected override void DoLeave(IViewState target)
			{
			}
		}

		public sealed class Intro : BaseState
        {
            public Intro(CameraState camState) : base(camState)
            {
			}

			protected override void DoEnter(IViewState origin)
			{
			}

			protected override void DoLeave(IViewState target)
			{
			}
		}

		public sealed class BattleDefenseState : BaseState
		{
			public BattleDefenseState() : base(TownCameraController.STATE_BATTLE_DEFENSE)
			{
				// This runs when the state is constructed, before DoEnter. Because it passes the
				// town's own battle controller, special events are refreshed then too.
				town.SetCurrentBattleController(town.battleController);
			}

			/// <summary>
			/// The snapshot is this same instance, so restoring it reuses the state without running
			/// its constructor again.
			/// </summary>
			public override IViewState MakeSnapshot()
			{
				return this;
			}

			protected override void DoEnter(IViewState origin)
			{
				PrepareBattle();
				town.battleController.EnableFillFighters(false);
				// The handheld camera is switched on by name after one camera animation length;
				// for example, an animationSpeed of 2 gives a delay of 0.5 s. DoLeave disables the
				// HandHeldCam component directly.
				town.cameraController.Invoke("EnableHandheldCam", 1f / cameraState.animationSpeed);
				town.cameraController.IgnoreLayers(TownCameraController.IGNORE_DURING_VISIT_LAYER, TownCameraController.IGNORE_DURING_VISIT_AND_INTRO_LAYER);
				// During defense the buildings show the local user in simple form; DoLeave
				// re-registers them.
				Array.ForEach(town.buildingControllers, e => e.SetSimple(Models.user));
				UiController.headUpDisplay.Show(global::scene.ui.HUDView.DEFENSE);
				town.battleController.ShowDefense();
			}

			protected override void DoLeave(IViewState target)
			{
				UnprepareBattle();
				town.cameraController.UnignoreLayers(TownCameraController.IGNORE_DURING_VISIT_LAYER, TownCameraController.IGNORE_DURING_VISIT_AND_INTRO_LAYER);
				town.cameraController.camera.GetComponent<UnityStandardAssets.Cameras.HandHeldCam>().enabled = false;
				Array.ForEach(town.buildingControllers, e => e.Register());
			}
		}

		public sealed class BattleStartState : BaseState
		{
			private readonly BattleTargetModel _target;

			private BattleStartState(BattleTargetModel target, CameraState camState, ABattleController battleController) : base(camState)
			{
				_target = target;
				town.SetCurrentBattleController(battleController);
			}

			public static BattleStartState Town(BattleTargetModel target)
			{
				// The battle start uses the defense camera state, while BattlePlayState.Town uses
				// the default one.
				return new BattleStartState(target, TownCameraController.STATE_BATTLE_DEFENSE, Controllers.town.battleController);
			}

			public override IViewState MakeSnapshot()
			{
				return this;
			}

			protected override void DoEnter(IViewState origin)
			{
				// Order on entry: fighter filling is turned on, the town camera is swapped for the
				// Cinemachine brain, UI and citizens are hidden, then the target's profile is
				// visited without citizens. Models.user is used when that profile is not an
				// IUserProfileable.
				town.battleController.EnableFillFighters(true);
				town.cameraController.camera.gameObject.SetActive(false);
				town.cmBrain.SetActive(true);
				PrepareBattle();
				town.VisitTown(_target.profile as IUserProfileable ?? Models.user, false);
				UiController.headUpDisplay.Show(global::scene.ui.HUDView.START);
				town.GetBattleController().ShowStart().SetData(_target);
			}

			protected override void DoLeave(IViewState target)
			{
				// When the next state is BattlePlayState, the brain, camera and fighter filling
				// are left as they are, because BattlePlayState.DoEnter skips that setup when it
				// comes from BattleStartState. For any other target they are restored here.
				// ResetTownVisit runs either way, and play then calls VisitTown again.
				if (!(target is BattlePlayState))
				{
					town.battleController.EnableFillFighters(false);
					town.cmBrain.SetActive(false);
					town.cameraController.camera.gameObject.SetActive(true);
					UnprepareBattle();
				}
				town.ResetTownVisit();
			}
		}

		public sealed class BattlePlayState : BaseState
		{
			private readonly GetBattleInfo.Result _result;
			
			private BattlePlayState(GetBattleInfo.Result result, CameraState camState, ABattleController battleController) : base(camState)
			{
				_result = result;
				town.SetCurrentBattleController(battleController);
			}

			public static BattlePlayState Town(GetBattleInfo. Result result)
			{
				return new BattlePlayState(result, TownCameraController.STATE_DEFAULT, Controllers.town.battleController);
			}

			public override IViewState MakeSnapshot()
			{
				return this;
			}

			protected override void DoEnter(IViewState origin)
			{
				// This mirrors BattleStartState.DoLeave: the battle setup is applied here only
				// when the previous state did not already apply it.
				if (!(origin is BattleStartState))
				{
					town.battleController.EnableFillFighters(true);
					town.cameraController.camera.gameObject.SetActive(false);
					town.cmBrain.SetActive(true);
					PrepareBattle();
				}
				// Water is forced off for the whole of play, and DoLeave reverts the override.
				GameController.instance.GetComponent<PerformanceController>().GetFeature(PerformanceController.FeatureType.Water).OverrideWith(false);
				town.VisitTown(_result.defender as IUserProfileable ?? Models.user, false);
				UiController.headUpDisplay.Show(global::scene.ui.HUDView.PLAY);
				town.GetBattleController().ShowPlay().SetData(_result);
			}

			protected override void DoLeave(IViewState target)
			{
				town.battleController.EnableFillFighters(false);
				town.cmBrain.SetActive(false);
				town.cameraController.camera.gameObject.SetActive(true);
				GameController.instance.GetComponent<PerformanceController>().GetFeature(PerformanceController.FeatureType.Water).RevertOverride();
				UnprepareBattle();
				town.ResetTownVisit();
			}
		}

		public sealed class VisitState : BaseState
		{
			private readonly IProfile _owner;
			
			public VisitState(IProfile owner) : base(TownCameraController.STATE_DEFAULT)
			{
				_owner = owner;
			}

			protected override void DoEnter(IViewState origin)
			{
				Window.HideSilently();
				Fullscreen.HideIgnoringHistory();
				// If _owner is not an IUserProfileable, the cast gives null and VisitTown throws
				// ArgumentNullException.
				town.VisitTown(_owner as IUserProfileable, true);
				UiController.headUpDisplay.Show(global::scene.ui.HUDView.EXIT_TOWN);
			}

			protected override void DoLeave(IViewState target)
			{
				town.ResetTownVisit();
			}
		}
		#endregion

		[Header("Cameras")]
		public TownCameraController cameraController;
		public CinemachineBrain cmBrain;
		
		[Header("Buildings")]
		public BuildingController[] buildingControllers;
		public Transform signsFocusPoint;

		[Header("Environment")]
		public EnvironmentController environment;

		[Header("Battle Controllers")]
		public TownBattleController battleController;
		private ABattleController _currentBattleController;
		
		
		/// <summary>
		/// Set by VisitTown and returned by GetOwner. ResetTownVisit does not clear it, so it keeps
		/// the last visited profile.
		/// </summary>
		private IUserProfileable _owner;
		

		/// <summary>
		/// The camera starts in its default state, and buildings and environment register the
		/// normal town display. Each building's signs are turned to face signsFocusPoint.
		/// </summary>
		protected override void DoInit()
		{
            cameraController.SetState(TownCameraController.STATE_DEFAULT);
            Array.ForEach(buildingControllers, e => e.Register());
            environment.Register();
            foreach (BuildingController building in buildingControllers)
            {
	            building.Signs.transform.LookAt(signsFocusPoint);
            }
		}

        /// <summary>
        /// Casts a ray from the main camera through the screen point, up to 100 units. The first
        /// hit's tag chooses which event page opens, and no hit or an unlisted tag does nothing.
        /// </summary>
        public void ProcessTouch(Vector2 pos)
        {
            Ray ray = Camera.main.ScreenPointToRay(pos);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100.0f))
            {
                if (hit.transform.CompareTag("xmasEvent"))
                {
                    Window.Show<XmasEventPage>();
                }
                else if (hit.transform.CompareTag("xmasBoss"))
                {
                    Window.Show<XmasBossDetailsPage>();
                }
                else if (hit.transform.CompareTag("easterEvent"))
                {
					Window.Show<EasterEventPage>();
                }
                else if (hit.transform.CompareTag("easterBoss"))
                {
	                Window.Show<EasterBossDetailsPage>();
                }
                else if (hit.transform.CompareTag("halloweenEvent"))
                {
	                Window.Show<HalloweenEventPage>();
                }
                else if (hit.transform.CompareTag("halloweenBoss"))
                {
	                Window.Show<HalloweenBossDetailsPage>();
                }
            }
        }
        
        #region TOWN VISIT
        private void VisitTown(IUserProfileable userProfileable, bool withCitizens)
        {
	        if (userProfileable == null)
		        throw new ArgumentNullException(nameof(userProfileable));
	        
	        // The visit layers are ignored until ResetTownVisit unignores them.
	        cameraController.IgnoreLayers(TownCameraController.IGNORE_DURING_VISIT_LAYER, TownCameraController.IGNORE_DURING_VISIT_AND_INTRO_LAYER);
	        _owner = userProfileable;
	        // Buildings and environment show the given profile instead of their registered state;
	        // withCitizens is true only for VisitState.
	        Array.ForEach(buildingControllers, e => e.SetSimple(userProfileable));
	        environment.SetSimple(userProfileable, withCitizens);
	        
	        Window.HideSilently();
        }

        private void ResetTownVisit()
        {
	        cameraController.UnignoreLayers(TownCameraController.IGNORE_DURING_VISIT_LAYER, TownCameraController.IGNORE_DURING_VISIT_AND_INTRO_LAYER);
	        Array.ForEach(buildingControllers, e => e.Register());
	        environment.Register();
	        global::scene.Controllers.specialEvents.Refresh();
        }
        #endregion

        #region INTRO
        /// <summary>
        /// While the intro runs, the camera controller is off and the environment shows the local
        /// user with citizens. When the intro ends, ResetTownVisit restores the registered display.
        /// </summary>
        public void PrepareForIntro(bool introRunning)
        {
	        cameraController.SetActive(!introRunning);
	        if (introRunning)
		        environment.SetSimple(Models.user, true);
	        else
		        ResetTownVisit();
        }
        #endregion

        #region GETTER / SETTER
        public IUserProfileable GetOwner()
        {
	        return _owner;
        }

        private void SetCurrentBattleController(ABattleController bc)
        {
	        _currentBattleController = bc;
	        
	        // Special events are refreshed only when the town's own battle controller is selected;
	        // each battle state shown here passes that controller.
	        if (bc == battleController)
		        global::scene.Controllers.specialEvents.Refresh();
        }

        private ABattleController GetBattleController()
        {
	        return _currentBattleController;
        }

        public override ACameraController GetCamera()
        {
	        return cameraController;
        }
        #endregion
	}
}
