/*
 * Central scene controller: it holds the scene's controllers, initializes the views and drives
 * navigation through a stack of view states. Every navigation call checks the _transitionIsRunning
 * flag, so only one transition runs at a time. Calls made during a transition are skipped, except
 * a view update, which is stored and run at the end of the transition chain. DoRunTransition
 * chains the transition, the stack change, any pending replacement and the deferred update, and
 * clears the flag last. It also routes the Escape key and reacts to user and town model changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using merc.core.payment;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.town;
using drataVio.tutorial;
using prefabs;
using prefabs.dailyReward;
using prefabs.ui.hud;
using prefabs.ui.overlay.animated;
using RSG;
using scene.audio;
using scene.transitions;
using UnityEngine;
using UnityEngine.UI;

namespace scene {
	public class GameController : MonoBehaviour {

		public static GameController instance;
		/// <summary>
		/// Resolved at the end of Start, after the model listeners are attached;
		/// PerformanceController waits on it before setting up features.
		/// </summary>
		public static readonly Promise startPromise = new Promise();

		public TownController town;
		public drataVio.map.MapController map;
		public NpcTownController npc;
		public ChallengeTownController challenge;
		public GroupWarTownController groupWar;
		public OutpostTownController outpost;
		public battle.BattleController battle;
		public SpecialEventsController specialEvents;
		public AnimatedOverlayController animatedOverlay;
		public Button pvpButton;
		public HudGroupWarCountdown groupWarCountdown;
		public HudGroupWarStandings groupWarStandings;
		public merc.core.payment.IPaymentController payment;
		public prefabs.intro.IntroController intro;
		public AView[] views;
		/// <summary>
		/// Navigation history with the current view state on top. Awake seeds two entries and
		/// ViewBack never pops below two, so Peek has an entry and ToggleMap can pop twice.
		/// </summary>
		public Stack<IViewState> _stateHistory = new Stack<IViewState>();

		private void Awake() {
			instance = this;
			foreach (AView view in views) {
				view.Init();
			}
			// The map state is pushed first, so the town default state ends up on top with the map
			// state beneath it.
			_stateHistory.Push(new drataVio.map.MapState.Default());
			_stateHistory.Push(new TownController.DefaultState());

			payment = new UnityPaymentController();
			// FindObjectsOfTypeAll also returns inactive buttons. Each color-tint button gets its
			// normal color as its highlighted color, so highlighting shows no tint change.
			var buttons = Resources.FindObjectsOfTypeAll<Button>();
			foreach (var button in buttons) {
				if (button.transition != Selectable.Transition.ColorTint) {
					continue;
				}
				var newColors = button.colors;
				newColors.highlightedColor = newColors.normalColor;
				button.colors = newColors;
			}
		}

		private void Start() {
			ChangeEventSource<User>.Changed += OnUserChanged;
			ChangeEventSource<Town>.Changed += OnTownChanged;
			Models.AddListener(Models.Types.group | Models.Types.all, RefreshGroupWarInfo);
			startPromise.Resolve();
		}

		/// <summary>
		/// The Conditional attribute drops every call to this method from builds without
		/// UNITY_ANDROID; there those Escape branches do nothing.
		/// </summary>
		[System.Diagnostics.Conditional("UNITY_ANDROID")]
		private void MoveTaskToBack() {
			var activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			var activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
			// Sends the app's task to the background through the current Android activity instead
			// of quitting.
			activity.Call<bool>("moveTaskToBack", true);
		}

		private void Update() {
			// The first match wins: running intro, active battle, animated overlay, fullscreen
			// page, window, and otherwise the app goes to the background.
			if (Input.GetKeyUp(KeyCode.Escape)) {
				if (Controllers.intro.IsRunning()) {
					MoveTaskToBack();
				} else if (battle.IsActive()) {
					ViewBackInstant();
				} else if (AnimatedOverlay.IsVisible()) {
					AnimatedOverlay.Close();
				} else if (Fullscreen.IsVisible()) {
					if (Fullscreen.IsEscapable()) {
						Fullscreen.Back();
					} else {
						MoveTaskToBack();
					}
				} else if (Window.IsVisible()) {
					Window.Hide();
				} else {
					MoveTaskToBack();
				}
			}
		}

		private void OnUserChanged() {
			HandleFullscreens();
		}

		/// <summary>
		/// Email verification wins over a missing name; the daily reward check runs only when
		/// neither applies.
		/// </summary>
		private static void HandleFullscreens() {
			if (Models.user.needsVerification) {
				Fullscreen.Show<VerifyEmail>();
			} else if (string.IsNullOrEmpty(Models.user.name)) {
				Fullscreen.Show<NameOrLogin>();
			} else {
				DailyRewardPage.MaybeShow();
			}
		}

		private void RefreshGroupWarInfo() {
			groupWarCountdown.Refresh();
			groupWarStandings.Refresh();
		}

		private void OnTownChanged() {
			Feedback.AddTutorialStep(Tutorial.TrainingStep())
				.AddTutorialStep(Tutorial.ClanTentReadyStep())
				.AddTutorialStep(Tutorial.EnergyStep())
				.Show();
		}

		public void OnLastViewInstantClick() {
			Sound.BUTTON.Play();
			ViewBackInstant();
		}

		public void ViewBackInstant() {
			ViewBack(Transitions.INSTANT);
		}

		public void OnLastViewPanClick() {
			Sound.BUTTON.Play();
			ViewBackPan();
		}

		public void ViewBackPan() {
			ViewBack(Transitions.PAN);
		}

		public void NextView(ITransition transition, IViewState target, Action customRestoreAction = null) {
			AddOrReplaceView(transition, target, Mode.ADD, customRestoreAction);
		}

		public void ReplaceView(ITransition transition, IViewState target, Action customRestoreAction = null) {
			AddOrReplaceView(transition, target, Mode.REPLACE, customRestoreAction);
		}

		/// <summary>
		/// Pops the current state and transitions to the one beneath it, which stays on the stack.
		/// With two entries left it returns without setting the flag.
		/// </summary>
		public void ViewBack(ITransition transition) {
			if (_transitionIsRunning) {
				Debug.LogWarning("ViewBack() is skipped, transitionRunning");
				return;
			}

			if (_stateHistory.Count == 2) { // should never decrease the stack under 2 entries
				return;
			}

			_transitionIsRunning = true;
			DoRunTransition(transition, _stateHistory.Pop(), _stateHistory.Peek());
		}

		/// <summary>
		/// During a transition the update goes into the single deferred slot, where a later call
		/// overwrites an earlier one. Otherwise it runs now under the transition flag.
		/// </summary>
		public void UpdateView(IViewState updated, params Type[] toUpdate) {
			if (_transitionIsRunning) {
				UpdateViewDeferred = () => DoUpdateView(updated, toUpdate).Then(() => {
					UpdateViewDeferred = null;
				});
				return;
			}
			_transitionIsRunning = true;
			DoUpdateView(updated, toUpdate).Done(() => _transitionIsRunning = false);
		}

		/// <param name="transition">the transition to take to new view</param>
		/// <param name="target">the new view state</param>
		/// <param name="mode">if ADD: the topmost view will not be replaced in case of new target has a different type</param>
		/// <param name="customRestoreAction">executed if the current view gets its turn again</param>
		private void AddOrReplaceView(ITransition transition, IViewState target, Mode mode, Action customRestoreAction) {
			if (_transitionIsRunning) {
				Debug.LogWarning("AddOrReplaceView(" + target + ", " + mode + ") is skipped, transitionRunning");
				return;
			}
			_transitionIsRunning = true;
			var origin = _stateHistory.Peek(); // the state we leave now
			// Example: with [Map, Town] bottom to top, NextView with a new Town state pops the old
			// Town because the types match and later pushes the new one, giving [Map, Town']. A
			// target of another type in ADD mode gives [Map, Town, X].
			if (mode == Mode.REPLACE) {
				_stateHistory.Pop(); // remove the state we leave
			} else if (origin.GetType() == target.GetType()) { // if there is already a view state regarding the target: replace it
				_stateHistory.Pop(); // remove the already existing state
			}
			if (customRestoreAction != null) {
				// Handed to the origin state, to run when that state is entered again.
				origin.SetEnterAction(customRestoreAction);
			}
			// The origin is snapshotted so it keeps its camera pose. The push waits until the
			// transition has run, so the old top stays in place until then.
			DoRunTransition(transition, origin.MakeSnapshot(), target, () => {
				_stateHistory.Push(target); // if updates exist, those will replace their counterpart later
			});
		}

		private IPromise DoUpdateView(IViewState updated, Type[] toUpdate) {
			// Marks each stacked state whose exact runtime type is listed. Only the top one is
			// replaced now; the others are replaced when a later transition lands on them.
			foreach (var state in _stateHistory) {
				if (toUpdate.Contains(state.GetType())) {
					state.Updated = updated;
				}
			}
			var origin = _stateHistory.Peek();
			if (origin.Updated == null) {
				return Promise.Resolved();
			}
			return ReplaceUpdated(origin);
		}

		/// <summary>
		/// Assumes target is the top of the stack: after the instant transition it pops the top and
		/// pushes the replacement.
		/// </summary>
		private IPromise ReplaceUpdated(IViewState target) {
			return Transitions.INSTANT.Run(target, target.Updated).Then(() => {
				_stateHistory.Pop(); // remove the old target
				_stateHistory.Push(target.Updated); // takeover the new target
			});
		}

		private Func<IPromise> UpdateViewDeferred;

		/// <summary>
		/// Chain order: transition, then the stack change, then replacement of an updated target,
		/// then any deferred update, and only then the flag is cleared, so no other navigation can
		/// start in between.
		/// </summary>
		private void DoRunTransition(ITransition transition, IViewState origin, IViewState target, Action doneHandler = null) {
			var torun = transition.Run(origin, target);
			if (doneHandler != null) {
				torun = torun.Then(doneHandler);
			}
			if (target.Updated != null) {
				torun = torun.Then(() => ReplaceUpdated(target));
			}
			torun = torun.Then(() => UpdateViewDeferred != null ? UpdateViewDeferred() : Promise.Resolved());
			torun.Done(() => _transitionIsRunning = false);
		}

		/// <summary>
		/// Pops the top two states, runs an instant transition from a snapshot of the old top to
		/// the second, and pushes them back in reverse. Bottom to top, [Map, Town] becomes [Town,
		/// Map]. Until that transition ends, both states are off the stack.
		/// </summary>
		public void ToggleMap() {
			if (_transitionIsRunning) {
				return;
			}
			Sound.BUTTON.Play();
			_transitionIsRunning = true;
			var origin = _stateHistory.Pop().MakeSnapshot();
			var target = _stateHistory.Pop();
			DoRunTransition(Transitions.INSTANT, origin, target, () => {
				_stateHistory.Push(origin);
				_stateHistory.Push(target);
			});
		}

		public void ShowPvPDetails() {
			// The PvP button goes to the action wrapped in an ActionButton. The result opens the
			// running battle if the duel has one, otherwise the PvP details window.
			new GetDuelOpponent(new ActionButton(pvpButton))
				.Run(result => {
					if (result.duel.IsBattleActive()) {
						Controllers.battle.ShowBattlePlay(result.duel.GetActiveBattle().battleID); 
					} else { 
						Window.Show<PvPDetailsPage>(page => page.UpdateData(result.duel));
					}
				});
		}

		/// <summary>
		/// ADD keeps the origin on the stack unless it has the target's type; REPLACE always drops
		/// it.
		/// </summary>
		private enum Mode {
			ADD, REPLACE
		}

		/// <summary>
		/// Set when a navigation starts and cleared only at the end of its promise chain.
		/// </summary>
		private bool _transitionIsRunning;

	}
}
