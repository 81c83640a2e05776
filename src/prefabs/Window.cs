/*
 * Singleton modal window that shows one page at a time, looked up by the page's exact type among
 * the pages assigned to it. Showing a page hides any current page and the fullscreen view and
 * switches the Switcher off. Hiding the window switches it back on. Pages are instantiated under
 * content the first time they are requested, and every static method goes through the instance
 * stored in Awake, so Awake must have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using drataVio.core;
using drataVio.models;
using prefabs.ui;
using prefabs.ui.hud;

using Debug = drataVio.core.Logger;

namespace prefabs {
  public class Window : MonoBehaviour {
    public Text titleText;
    public GameObject content;
    public Page[] pages;
    public HudSteady hudSteady;

    /// <summary>
    /// Keyed by each page's runtime type. Entries start as the assigned references and are replaced
    /// by their instances once GetPage creates them.
    /// </summary>
    private Dictionary<Type, Page> _pages;

    private Page _current;

    static Window _instance;

    private static Window GetInstance() {
      return _instance;
    }

    public void OnCloseClick() {
      scene.audio.Sound.WINDOW_CLOSE.Play();
      HideWindow();
    }

    public static bool IsVisible() {
      return GetInstance().gameObject.activeSelf;
    }

    public static void Show<T>() where T : Page {
      Window window = GetInstance();
      // Without an init callback, asking for the page already shown does nothing, not even the
      // open sound. The overload taking init always shows the page again.
      if(window._current is T) {
        return;
      }

      scene.audio.Sound.WINDOW_OPEN.Play();

      window.ShowWindow(window.GetPage<T>(), null);
    }

    public static void Show<T>(Action<T> init) where T : Page {
      if(init == null) throw new ArgumentException("init is null");

      Window window = GetInstance();

      scene.audio.Sound.WINDOW_OPEN.Play();

      window.ShowWindow(window.GetPage<T>(), init);
    }

    public static void Hide() {
      Window window = GetInstance();

      scene.audio.Sound.WINDOW_CLOSE.Play();
      window.HideWindow();
    }


    /// <summary>
    /// Same as Hide, but without the close sound.
    /// </summary>
    public static void HideSilently() {
      Window window = GetInstance();
      window.HideWindow();
    }

    public static void Refresh() {
      Window window = GetInstance();
      
      // Uses Unity's object truth test, so a destroyed page counts as no current page.
      if(window._current) {
        window.titleText.text = window._current.GetTitle();
      }
    }

    void Awake() {
      _instance = this;

      _pages = new Dictionary<Type, Page>(pages.Length);
      foreach(Page p in pages) {
        // Add throws when two assigned pages share a type, so each page type can appear only once.
        _pages.Add(p.GetType(), p);
      }

      // Starts hidden, with no current page until one is shown.
      gameObject.SetActive(false);
    }

    [Conditional("DEBUG")]
    private void Validate() {
      if(_current) {
        if(!gameObject.activeSelf) {
          throw new InvalidOperationException("current = " + _current.GetType().Name + ", but window not active");
        }
        if(!_current.gameObject.activeSelf) {
          throw new InvalidOperationException("current = " + _current.GetType().Name + ", but page not active");
        }
      } else {
        if(gameObject.activeSelf) {
          throw new InvalidOperationException("no current, but window active");
        }
        string[] activeChildren = pages.Where(p => p.gameObject.activeSelf).Select(p => p.GetType().Name).ToArray();
        if(activeChildren.Length > 0) {
          throw new InvalidOperationException("no current, but page(s) " + string.Join(", ", activeChildren) + " active");
        }
      }
    }

    /// <summary>
    /// Switches the Switcher back on even when no page was current.
    /// </summary>
    public void HideWindow() {
      gameObject.SetActive(false);

      if(_current) {
        HideCurrent();
      }
      
      Switcher.GetInstance().SwitchOn();
    }
    
    private void HideCurrent() {
      _current.SetActive(false);
      _current = null;
    }

    /// <summary>
    /// init runs after _current is set but before the page is activated, so it can hand the page
    /// its data first. The title is read last, so GetTitle can reflect that data.
    /// </summary>
    private void ShowWindow<T>(T t, Action<T> init) where T : Page {
      if(_current) {
        HideCurrent();
      }

      Fullscreen.Hide();
      Switcher.GetInstance().SwitchOff();

      gameObject.SetActive(true);
      _current = t;
      
      if(init != null) init(t);

      hudSteady.SetOldSprite();
      t.SetActive(true);
      titleText.text = _current.GetTitle();
    }

    private T GetPage<T>() where T : Page {
      Page page;
      if(!_pages.TryGetValue(typeof(T), out page)) {
        throw new InvalidOperationException("page not found (type = " + typeof(T) + ")");
      }
      
      // When the stored page is not yet instantiated, an instance is added under content and
      // stored back, so later calls reuse it.
      if(!page.IsInstantiated()) {
        page = content.AddInstance(page);
        _pages[typeof(T)] = page;
      }
      
      return page as T;
    }
  }
}
