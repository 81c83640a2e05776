/*
 * A singleton overlay that shows one FullscreenWindow page at a time over the main canvas and
 * keeps a back stack of the pages shown. Awake stores the scene instance in a static field and
 * indexes the inspector pages by runtime type, and every static Show, Hide and Back call goes to
 * that instance, so Awake must run first. Showing a page finds it or instantiates it, pushes a
 * history entry whose closure can show it again, closes the current page, disables the content
 * canvas and usually the Switcher, and then activates the new page. Back pops the top entry and
 * shows again the entry below it. A plain hide clears the history.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using drataVio.core;
using scene.audio;
using prefabs.ui;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace prefabs {
	public class Fullscreen : MonoBehaviour {
		/// <summary>
		/// One back-stack record: the page shown, whether an init callback was given, and a closure
		/// that shows that page again with the same callback.
		/// </summary>
		private sealed class HistoryEntry {
			public readonly FullscreenWindow fw;
			public readonly bool hasInit;
			public readonly Action action;

			public HistoryEntry(FullscreenWindow fw, bool hasInit, Action action) {
				this.fw = fw;
				this.hasInit = hasInit;
				this.action = action;
			}

			public override string ToString() {
				return fw.GetType().Name + ", " + (hasInit ? "init" : "no init");
			}

			/// <summary>
			/// The closure calls ShowFullscreen with ignoreHistory true, so restoring an entry
			/// never pushes a new one.
			/// </summary>
			public void Restore() {
				action();
			}
		}

		public Canvas content;
		public Window windows;

		public FullscreenWindow[] pages;
		private Dictionary<Type, FullscreenWindow> _pages;
		private FullscreenWindow _current;
		private readonly Stack<HistoryEntry> _history=new Stack<HistoryEntry>();

		private static Fullscreen _instance;

		/// <summary>
		/// Back pops the top entry and restores the one below it, so it needs two entries; with
		/// only one entry left, Back just hides the overlay.
		/// </summary>
		public static bool IsBackAllowed() {
			return _instance._history.Count >= 2;
		}

		public static bool IsHistoryEmpty() {
			return _instance._history.Count == 0;
		}

		public static bool IsNoFeedback() {
			FullscreenWindow current = _instance._current;
			return current != null && current.CompareTag("noFeedback");
		}

		/// <summary>
		/// When nothing is showing, null matches none of these four types, so this returns true.
		/// </summary>
		public static bool IsEscapable() {
			FullscreenWindow fullscreenWindow = _instance._current;
			return !(fullscreenWindow is NameOrLogin ||
			         fullscreenWindow is AccountDeleted ||
			         fullscreenWindow is LoginOrRegister ||
			         fullscreenWindow is prefabs.dailyReward.DailyRewardPage);
		}

		private static Fullscreen GetInstance() {
			return _instance;
		}

		public static void Hide() {
			Hide(false);
		}

		public static void HideIgnoringHistory() {
			Hide(true);
		}

		private static void Hide(bool ignoreHistory) {
			Fullscreen instance = GetInstance();
			instance.HideFullscreen(ignoreHistory);
		}

		public static void Hide(FullscreenWindow fw) {
			Fullscreen instance = GetInstance();
			instance.HideFullscreen(fw);
		}

		/// <summary>
		/// Example: with history [A, B] and B on top, Back pops B and restores A by running A's
		/// show again with its original init. With [A] only, the pop empties the history and the
		/// overlay hides.
		/// </summary>
		public static void Back() {
			Fullscreen instance = GetInstance();

			if (instance._history.Count == 0) {
				Debug.LogWarning("back() used on empty history, current = " +
				                 (instance._current != null ? instance._current.GetType().Name : "null"));
				instance.HideFullscreen(false);
				return;
			}

			instance._history.Pop();

			if (0 == instance._history.Count) {
				instance.HideFullscreen(false);
				return;
			}

			// If restoring throws, the failed entry is still on top, so the recursive Back pops it
			// and falls back one more step, until an entry restores or the history is empty.
			try {
				instance._history.Peek().Restore();
			} catch (Exception e) {
				Debug.LogException(e);
				Back();
			}
		}

		[Conditional("DEBUG")]
		public static void DumpHistory() {
			Fullscreen instance = GetInstance();

			HistoryEntry[] arr = instance._history.ToArray();
			for (int i = 0; i < arr.Length; i++) {
			}
		}

		public static void Show<T>() where T : FullscreenWindow {
			Show<T>(null);
		}

		/// <summary>
		/// init runs on the page before the page's own SetActive(true).
		/// </summary>
		public static void Show<T>(Action<T> init = null) where T : FullscreenWindow {
			Show(init, false);
		}

		/// <summary>
		/// No entry is pushed and the history stays as it was, so a later Back pops the entry of
		/// the page that was shown before this one.
		/// </summary>
		public static void ShowIgnoringHistory<T>(Action<T> init = null) where T : FullscreenWindow {
			Show(init, true);
		}

		private static void Show<T>(Action<T> init, bool ignoreHistory) where T : FullscreenWindow {
			Fullscreen instance = GetInstance();
			instance.ShowFullscreen(instance.GetFullscreen<T>(), init, ignoreHistory);
		}

		public static bool IsVisible() {
			return GetInstance().gameObject.activeSelf;
		}

		/// <summary>
		/// The bool conversion of a Unity object also treats a destroyed page as not showing.
		/// </summary>
		public static bool IsShowing<T1>() {
			FullscreenWindow window = _instance._current;
			return window && window is T1;
		}

		/// <summary>
		/// Keys are the runtime types of the inspector pages, so two pages of the same type make
		/// Add throw. GetFullscreen looks up typeof(T) exactly.
		/// </summary>
		private void Awake() {
			_instance = this;

			_pages = new Dictionary<Type, FullscreenWindow>(pages.Length);
			foreach (FullscreenWindow page in pages) {
				_pages.Add(page.GetType(), page);
			}

			// The overlay starts hidden, which matches Validate's rule that it is active exactly
			// when a page is current.
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Repeats the restore steps of HideFullscreen, so the canvas and Switcher also come back
		/// when CloseCurrent deactivates the overlay.
		/// </summary>
		private void OnDisable() {
			content.enabled = true;
			if (!windows.isActiveAndEnabled) {
				Switcher.GetInstance().SwitchOn();
			}
		}

		/// <summary>
		/// Throws when the overlay's active state disagrees with _current, or when pages stay
		/// active with no current page. Under the Conditional attribute, calls are dropped from
		/// builds without DEBUG.
		/// </summary>
		[Conditional("DEBUG")]
		private void Validate() {
			if (_current) {
				if (!gameObject.activeSelf) {
					throw new InvalidOperationException("current = " + _current.GetType().Name + ", but fullscreen not active");
				}

				if (!_current.gameObject.activeSelf) {
					throw new InvalidOperationException("current = " + _current.GetType().Name + ", but fullscreenWindow not active");
				}
			} else {
				if (gameObject.activeSelf) {
					throw new InvalidOperationException("no current, but fullscreen active");
				}

				string[] activePages = pages.Where(p => p.gameObject.activeSelf).Select(p => p.GetType().Name).ToArray();
				if (activePages.Length > 0) {
					throw new InvalidOperationException("no current, but fullscreenWindow(s) " +
					                                    string.Join(", ", activePages) + " active");
				}
			}
		}

		/// <summary>
		/// Hides only when fw is the page on screen, so a page that is no longer current cannot
		/// close another one.
		/// </summary>
		private void HideFullscreen(FullscreenWindow fw) {
			if (_current != fw) {
				return;
			}

			HideFullscreen(false);
		}

		/// <summary>
		/// OnClose runs before the page is deactivated. Feedback.Show runs on every hide, even when
		/// no page was current.
		/// </summary>
		private void HideFullscreen(bool ignoreHistory) {
			if (_current) {
				_current.OnClose();
			}
			CloseCurrent();

			if (!ignoreHistory) {
				_history.Clear();
			}
			content.enabled = true;
			if (!windows.isActiveAndEnabled) {
				Switcher.GetInstance().SwitchOn();
			}
			Feedback.Show();
		}

		private void CloseCurrent() {
			if (!_current) {
				return;
			}

			Sound.WINDOW_CLOSE.Play();
			// The overlay is deactivated here too; ShowFullscreen activates it again right after
			// calling this.
			gameObject.SetActive(false);
			_current.SetActive(false);
			_current = null;
		}

		private void ShowFullscreen<T>(T t, Action<T> init, bool ignoreHistory)
			where T : FullscreenWindow {
			if (!ignoreHistory) {
				// The closure captures t and init, so Back rebuilds the page with the same init
				// callback.
				_history.Push(new HistoryEntry(t, (init != null),
					() => { ShowFullscreen(t, init, true); }
				));
			}

			CloseCurrent();
			content.enabled = false;
			// The Switcher stays on when the Window is active or when the page has a
			// ChatPageController.
			if (!windows.isActiveAndEnabled && t.GetComponent<prefabs.chat.ChatPageController>() == null) {
				Switcher.GetInstance().SwitchOff();
			}

			gameObject.SetActive(true);
			// _current is set before init runs, so IsShowing<T> is already true inside init.
			_current = t;

			if (init != null) {
				init(t);
			}

			t.SetActive(true);
		}

		private T GetFullscreen<T>() where T : FullscreenWindow {
			FullscreenWindow fw;
			if (!_pages.TryGetValue(typeof(T), out fw)) {
				throw new InvalidOperationException("fullscreen not found (type = " + typeof(T) + ")");
			}

			// A page that is not in a scene has a null scene name. On the first request it is
			// instantiated under this object, and the instance replaces it in the cache.
			if (!fw.IsInstantiated()) {
				fw = gameObject.AddInstance(fw);
				_pages[typeof(T)] = fw;
			}

			return fw as T;
		}
	}
}
