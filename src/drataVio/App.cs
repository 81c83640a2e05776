/*
 * Bootstraps the game as a scene singleton. Awake wires global handlers, sets the thread culture
 * and loads cached localization and constants from disk. Start then connects the socket and loads
 * the game scene in parallel. Once both finish and the game scene has started, it subscribes the
 * server event and feedback handlers and shows the pin, news or unread-battle feedback; unless a
 * pin is active, it also resolves readyPromise. Constants and localization are saved back to disk
 * only when their version rises, and Update advances the shared promise timer that other code uses
 * for delays.
 */
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;
using drataVio.core;
using drataVio.core.actions;
using drataVio.core.serverEvent;
using drataVio.models;
using drataVio.models.chat;
using drataVio.models.manager;
using drataVio.tutorial;
using prefabs;
using scene;
using models;
using scene.audio;
using core.unityAds;
using Debug = drataVio.core.Logger;
using DeviceIdentifier = drataVio.core.DeviceIdentifier;

namespace drataVio {
  public class App : MonoBehaviour {
    /// <summary>
    /// Set in Awake. Static helpers such as prefabs.Feedback reach the scene's components through
    /// it, so they only work after Awake.
    /// </summary>
    public static App instance;

    // IDs
    public static readonly string UNITY_ID = "???";

    // App Version
    public static readonly string APP_VERSION = "1.0.0";

    // Store IDs
    public static readonly string IOS_STORE_ID = "???";

    public static TimeSpan serverTimeDelta = new TimeSpan(0);
    /// <summary>
    /// Adds serverTimeDelta to the local UTC clock, so a delta of +2 seconds gives UtcNow plus 2
    /// seconds. The delta is zero until something assigns it.
    /// </summary>
    public static DateTime ServerNow {
      get { return DateTime.UtcNow.Add(serverTimeDelta); }
    }

    // game prefabs
    public Request request;
    public SceneController sceneController;

    // singleton instances
    public GameObject baseUI;
    public Camera baseCamera;
    public AudioListener baseAudioListener;
    public Dialog dialog;
    public FeedbackController feedback;
    public UpdateWarning updateWarning;
    public UserBlocked userBlocked;
    public GameObject lowMemoryWarning;
    public ReviewPopup reviewPopupPrefab;
    
    // events
    public static readonly RSG.PromiseTimer promiseTimer = new RSG.PromiseTimer();
    /// <summary>
    /// Resolved at the end of the Start chain once the game scene runs and no pin is active, so
    /// code chained on it waits for startup.
    /// </summary>
    public static readonly RSG.Promise readyPromise = new RSG.Promise();
    
    /// <summary>
    /// Last seen model versions; -1 until Awake reads the cached files. The change handlers compare
    /// against them to decide whether to save.
    /// </summary>
    private int _prevI18nVersion = -1;
    private int _prevConVersion = -1;

    // device properties
    public DeviceIdentifier deviceIdentifier;
    /// <summary>
    /// Holds the language culture even while the thread culture is forced to en-US by
    /// SetupCulture(false).
    /// </summary>
    private static CultureInfo _currentCulture;

    public static CultureInfo Culture {
      get { return _currentCulture; }
    }

    void Awake() {
      instance = this;

      // Registered before any promise work below, so unhandled failures during startup are already
      // logged.
      RSG.Promise.UnhandledException += OnPromiseUnhandledException;

      Application.targetFrameRate = 60;
      Application.backgroundLoadingPriority = UnityEngine.ThreadPriority.Low;

      // Passing false keeps the thread on en-US while still storing the language culture in
      // Culture.
      SetupCulture(false);
      // init handlers
      DeepLinkHelper.Init();
      StoreReferrerHelper.HandleReferrer();
      StoreReferrerHelper.CheckForFirstInstallAndHandleReferrer();
      PlayPlatformHelper.Connect();
      FacebookHelper.Init();
      NextModelManager.Init();

      // set up static events
      ChangeEventSource<Constants>.Changed += OnConstantsChanged;
      ChangeEventSource<Localization>.Changed += OnLocalizationChanged;
      AskForReviewEvent.On += OnAskForReviewEvent;

      // init static server events and other models (con -> i18n -> rest)
      Localization i18n = Localization.TryReadFromFile();
      Constants con = Constants.TryReadFromFile();
      // Recording the file versions before MaybeUpdate means the change handlers see no version
      // increase for data just read from disk. That data is therefore not written straight back.
      _prevI18nVersion = i18n.version; // see OnLocalizationChanged
      _prevConVersion = con.version; // see OnConstantsChanged
      ChangeEventSource<Localization>.MaybeUpdate(i18n);
      ChangeEventSource<Constants>.MaybeUpdate(con);
      // Collects the model type flags of whichever source changed and hands both to
      // Models.MaybeFire in a single call.
      Models.Types fireTypes = ChangeEventSource<Localization>.FireIfUpdated();
      fireTypes |= ChangeEventSource<Constants>.FireIfUpdated();
      Models.MaybeFire(fireTypes);

      // init version & device dependent stuff
      deviceIdentifier = DeviceIdentifier.Get();

      Chat.Init();

      feedback.RegisterEvents();
    }

    void Start() {
      // after models have been read from files (see Awake)
      CheckDeviceForCompatibility();
      var socketInit = SocketConnection.Init();

      // load game scene (in parallel)
      var loadGameScene = sceneController.LoadGameScene();

      // when everything is done...
      var finalPromise = RSG.Promise.All(socketInit, loadGameScene);
      // Runs only after both the socket setup and the scene load resolve. Done passes any
      // rejection on to the unhandled exception handler registered in Awake.
      finalPromise.Then(() => {
        // disable fake camera
        baseCamera.enabled = false;
        baseAudioListener.enabled = false;

        sceneController.StartGameScene().Then(() => {
          sceneController.HideLoadingScreen();
          UTNotificationHelper.Init();
          UnityAdsHelper.Init();
          TrackingEvents.Init();

          // Subscribed only after the game scene has started, so earlier action or server-event
          // completions do not reach the store or feedback. The explicit Fire below then runs once
          // for the current state.
          AbstractAction.OnEndAction += ServerEventStore.Fire;
          SocketConnection.OnEndServerEvent += ServerEventStore.Fire;
          AbstractAction.OnEndAction += feedback.Show;
          SocketConnection.OnEndServerEvent += feedback.Show;

          ServerEventStore.Fire();

          prefabs.Feedback.Show();

          // With an active pin the callback returns after opening the pin screen. In that path,
          // news, battle feedback, Firebase setup and readyPromise resolution are all skipped.
          if(Models.user.hasActivePin) {
            Fullscreen.Show<EnterPin>();
            return;
          } else {
            if(Models.user.NewsUnread()) {
              Fullscreen.Show<NewsPageController>();
            }

            // The message gets a callback that runs MarkBattlesRead.
            if(Models.user.numUnreadBattles > 0) {
              feedback.AddFeedbackMessage(Models.i18n.Get("feedback.battleReports.unread"),
                                          () => { new MarkBattlesRead().Run(); });
            }
          }

          core.FirebaseHelper.Init(Models.user);
          readyPromise.Resolve();
        });
      }).Done();
    }

    void Update() {
      // Must run every frame, because promiseTimer.WaitFor promises, such as the low-memory
      // warning timeout, only resolve as this advances the timer.
      promiseTimer.Update(Time.deltaTime);
    }

    /// <summary>
    /// Drops to quality level 0 on a device without ETC2 RGBA8 support and up to 1024 MB of memory,
    /// or on any device with up to 512 MB. For example, 1024 MB without ETC2 only lowers quality,
    /// while 512 MB also shows the warning for 5 seconds.
    /// </summary>
    void CheckDeviceForCompatibility() {
      if((!SystemInfo.SupportsTextureFormat(TextureFormat.ETC2_RGBA8) && SystemInfo.systemMemorySize <= 1024) ||
         SystemInfo.systemMemorySize <= 512) {
        if(SystemInfo.systemMemorySize <= 512) {
          lowMemoryWarning.SetActive(true);
          promiseTimer.WaitFor(5.0f).Then(() => { lowMemoryWarning.SetActive(false); }).Done();
        }

        QualitySettings.SetQualityLevel(0);
      }
    }

    /// <summary>
    /// FacebookHelper.OnResume is called only when the app resumes, not when it pauses.
    /// </summary>
    void OnApplicationPause(bool pauseStatus) {
      if(!pauseStatus) {
        FacebookHelper.OnResume();
      }
    }

    /// <summary>
    /// Saves only when the version exceeds the last one seen, but the last seen version is updated
    /// either way. A later lower version is therefore recorded and not saved.
    /// </summary>
    void OnConstantsChanged() {
      if(Models.con.version > _prevConVersion) {
        // version has been properly set? save the model to file
        Models.con.SaveToFile();
      }
      _prevConVersion = Models.con.version;
    }

    /// <summary>
    /// Same rule as OnConstantsChanged, applied to the localization model.
    /// </summary>
    void OnLocalizationChanged() {
      if(Models.i18n.version > _prevI18nVersion) {
        // version has been properly set? save the model to file
        Models.i18n.SaveToFile();
      }
      _prevI18nVersion = Models.i18n.version;
    }

    private void OnPromiseUnhandledException(object sender, RSG.ExceptionEventArgs e) {
      // Cancelled promises are dropped silently; every other unhandled exception is logged.
      if(e.Exception is RSG.PromiseCancelledException) {
        // if a window gets hidden, promises be cancelled with a PromiseCancelledException purposely
        // hide them to the user
        return;
      }

      Debug.LogException(e.Exception);
    }

    public void ShowBlockedScreen() {
      userBlocked.SetActive(true);
    }

    public void ShowUpdateScreen() {
      updateWarning.SetActive(true);
    }

    /// <summary>
    /// Persists the detected language so that later GetCulture calls reuse the stored value instead
    /// of detecting it again.
    /// </summary>
    private static string SetLanguage() {
      string language = GetLanguage();

      DataStore.SetString("language", language);

      return language;
    }

    private static string GetLanguage() {
      // Maps nine system languages to two-letter codes; every other system language falls back to
      // en.
      switch(Application.systemLanguage) {
        case SystemLanguage.German:
          return "de";
        case SystemLanguage.French:
          return "fr";
        case SystemLanguage.Italian:
          return "it";
        case SystemLanguage.Portuguese:
          return "pt";
        case SystemLanguage.Russian:
          return "ru";
        case SystemLanguage.Spanish:
          return "es";
        case SystemLanguage.Turkish:
          return "tr";
        case SystemLanguage.Polish:
          return "pl";
        case SystemLanguage.Dutch:
          return "nl";
      }

      return "en";
    }

    /// <summary>
    /// Reads the stored language, detecting and storing it first when it is empty, then maps the
    /// code to a specific culture. Any stored code not listed yields en-US.
    /// </summary>
    public CultureInfo GetCulture() {
      string currentLanguage = DataStore.GetString("language");
      if(string.IsNullOrEmpty(currentLanguage)) {
        currentLanguage = SetLanguage();
      }

      switch(currentLanguage) {
        case "de":
          return CultureInfo.CreateSpecificCulture("de-DE");
        case "fr":
          return CultureInfo.CreateSpecificCulture("fr-FR");
        case "it":
          return CultureInfo.CreateSpecificCulture("it-IT");
        case "pl":
          return CultureInfo.CreateSpecificCulture("pl-PL");
        case "pt":
          return CultureInfo.CreateSpecificCulture("pt-PT");
        case "ru":
          return CultureInfo.CreateSpecificCulture("ru-RU");
        case "es":
          return CultureInfo.CreateSpecificCulture("es-ES");
        case "tr":
          return CultureInfo.CreateSpecificCulture("tr-TR");
        case "nl":
          return CultureInfo.CreateSpecificCulture("nl-NL");
      }

      return CultureInfo.CreateSpecificCulture("en-US");
    }

    /// <summary>
    /// Culture always receives the language culture. The thread culture follows it only when
    /// paymentReady is true and is otherwise forced to en-US.
    /// </summary>
    public void SetupCulture(bool paymentReady) {
      _currentCulture = GetCulture();
      if(paymentReady) {
        ChangeThreadCulture(_currentCulture);
      } else {
        ChangeThreadCulture(CultureInfo.CreateSpecificCulture("en-US"));
      }
    }

    /// <summary>
    /// Sets both the formatting culture and the UI resource culture, but only for the calling
    /// thread.
    /// </summary>
    public void ChangeThreadCulture(CultureInfo culture) {
      var current = Thread.CurrentThread;
      current.CurrentCulture = culture;
      current.CurrentUICulture = culture;
    }

    public static void OpenExternalSite(string type) {
      // Looks up the URL by type in the constants; a missing or empty URL opens nothing.
      string siteUrl = Models.con.game.TryGetUrl(type);

      if(!string.IsNullOrEmpty(siteUrl)) {
        Application.OpenURL(siteUrl);
      }
    }

    public static void Quit() {
      Application.Quit();
    }

    public static void Reload() {
      Application.Quit();
    }

    public static void OpenStore() {
      // Builds a market: link from the app's bundle identifier.
      Application.OpenURL("market://details?id=" + Application.identifier);
    }

    public void OnAskForReviewEvent(AskForReviewEvent e) {
      // Closes the window without its sound and hides any fullscreen view before adding a review
      // popup instance under baseUI.
      Window.HideSilently();
      Fullscreen.Hide();
      this.baseUI.transform.AddInstance(this.reviewPopupPrefab).SetActive(true);
    }
  }
}
