/*
 * Plays one floating amount label. It pops in at a screen point, flies to that resource's HUD
 * counter, and fades out. Start registers the instance in the static _instance; the static Animate
 * routes every request to it, and a new request interrupts a running one. Timeline in seconds
 * after Play: scale 0 to 1 over 0 to 0.1, move while shrinking to 0.25 over 0.75 to 1.45, fade
 * over 1.05 to 1.55, then stop.
 */
#region

using System.Collections.Generic;
using drataVio.core;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace prefabs.ui.hud {
  public class HudTransferWaresAni : MonoBehaviour {
    private static readonly Vector2 SCALE_POPUP = Vector2.zero;
    private static readonly Vector2 SCALE_MOVE = Vector2.one;
    private static readonly Vector2 SCALE_FADE = 0.25f * Vector2.one;
    private const float POPUP_START = 0.0f;
    private const float POPUP_DURATION = 0.1f;
    private const float POPUP_END = POPUP_START + POPUP_DURATION;
    private const float MOVE_START = 0.75f;
    private const float MOVE_DURATION = 0.7f;
    private const float MOVE_END = MOVE_START + MOVE_DURATION;
    private const float FADE_START = 1.05f;
    private const float FADE_DURATION = 0.5f;
    private const float FADE_END = FADE_START + FADE_DURATION;

    public Text amount;
    public RectTransform moneyTarget;
    public RectTransform amberTarget;
    public RectTransform ironTarget;
    public RectTransform clothTarget;
    public RectTransform silverTarget;

    /// <summary>
    /// Set by Init, which runs in Start, so Animate needs Start to have run on one instance first.
    /// </summary>
    private static HudTransferWaresAni _instance;
    private Dictionary<string, RectTransform> _targets;
    private CanvasGroup _canvasGroup;

    private bool _initialized;
    private Vector2 _origin;
    private Vector2 _target;
    private float _timeStart;
    private bool _running;

    private void Start() {
      Init();
      // The label starts hidden; Play reactivates it. While the object is inactive, Unity does not
      // call Update.
      gameObject.SetActive(false);
    }

    private void Init() {
      if (_initialized) return;
      _instance = this;

      _targets = new Dictionary<string, RectTransform> {
        {"money", moneyTarget},
        {"amber", amberTarget},
        {"iron", ironTarget},
        {"cloth", clothTarget},
        {"silver", silverTarget},
      };

      _canvasGroup = GetComponent<CanvasGroup>();

      _initialized = true;
    }


    private void Update() {
      if (!_running) return;

      var elapsed = Time.time - _timeStart;

      // The popup uses strict bounds. For example, elapsed 0.05 gives scale 0.5. From 0.1 to 0.75
      // the scale keeps the last value set.
      if (elapsed > POPUP_START && elapsed < POPUP_END) {
        amount.transform.localScale = Vector2.Lerp(SCALE_POPUP, SCALE_MOVE, elapsed / POPUP_DURATION);
      }

      // For example, elapsed 1.1 gives t = 0.35 / 0.7 = 0.5: halfway to the target, at scale
      // 0.625.
      if (elapsed > MOVE_START && elapsed < MOVE_END) {
        amount.transform.localScale = Vector2.Lerp(SCALE_MOVE, SCALE_FADE, (elapsed - MOVE_START) / MOVE_DURATION);
        transform.position = Vector2.Lerp(_origin, _target, (elapsed - MOVE_START) / MOVE_DURATION);
      }

      // The fade overlaps the end of the move. At elapsed 1.3 the alpha is 0.5 while the move is
      // still finishing.
      if (elapsed > FADE_START && elapsed < FADE_END) {
        _canvasGroup.alpha = Mathf.Lerp(1, 0, (elapsed - FADE_START) / FADE_DURATION);
      }

      // Stop deactivates the object, which also ends the Update calls.
      if (elapsed >= FADE_END)
        Stop();
    }

    public static void Animate(string resource, int num, Vector2 origin) {
      _instance.Play(resource, num, origin);
    }

    private void Play(string resource, int num, Vector2 origin) {
      // A running animation is cut off rather than queued, so only the latest transfer is shown.
      if (_running) Stop();

      _origin = origin;
      // The resource must be "money", "amber", "iron", "cloth" or "silver"; any other key makes
      // the dictionary lookup throw KeyNotFoundException.
      _target = _targets[resource].position;
      amount.text = Utilities.ShortNum(num, true);
      _timeStart = Time.time;
      transform.position = _origin;
      // Scale and alpha are reset so that an interrupted run does not leave the label shrunk or
      // faded.
      amount.transform.localScale = SCALE_POPUP;
      _canvasGroup.alpha = 1;
      gameObject.SetActive(true);
      _running = true;
    }

    private void Stop() {
      gameObject.SetActive(false);
      _running = false;
    }
  }
}
