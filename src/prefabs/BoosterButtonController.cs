/*
 * One booster toggle button. Init and Refresh read the user's charge count, and Init also reads
 * whether the town lists the booster as active. The display shows one of three states: active,
 * owned with a count, or buyable. A short press with charges toggles the booster, shows a fading
 * hint and raises the static Changed event. A short press without charges, or one while the buy
 * popup is open, asks the BoosterController to open the buy popup. Holding past half a second also
 * opens it, through Update.
 */
using System;
using System.Linq;
using RSG;
using drataVio;
using drataVio.core;
using drataVio.models;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using scene;

namespace prefabs {
    public class BoosterButtonController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
        public delegate void OnBoosterChange();

        /// <summary>
        /// Static, so every subscriber hears toggles from all buttons.
        /// </summary>
        public static event OnBoosterChange Changed;

        public GameObject buyableState;
        public GameObject countState;
        public GameObject activeState;
        public Text countText;

        public CanvasGroup hint;
        public Text hintText;

        private BoosterController _controller;
        private Constants.BoosterItem _booster;
        private int _charges;
        private float _clickTimer;
        private bool _pointerDown;

        private IPromise _pendingPromise;

        /// <summary>
        /// True when the local toggle differs from whether the town lists this booster as a defense
        /// booster.
        /// </summary>
        public bool dirty { get { return active != Models.town.defenseBoosters.Contains(_booster.type); } }
        public bool active { get; private set; }

        public void Init(BoosterController controller, Constants.BoosterItem booster) {
            _controller = controller;
            _booster = booster;

            // _charges ends at 0 when the user holds none of this booster.
            Models.user.boosterItems.TryGetValue(booster.type, out _charges);

            active = Models.town.defenseBoosters.Contains(booster.type);
            // A booster cannot be active without charges, so the town flag is overridden and the
            // mismatch logged.
            if(_charges == 0 && active) {
                Debug.LogError("town and user models are out of sync - charges = " + _charges + ", active = " + active);
                active = false;
            }

            RefreshDisplay();
        }

        public void Refresh() {
            Models.user.boosterItems.TryGetValue(_booster.type, out _charges);
            // Running out of charges switches the toggle off, but gaining charges never switches
            // it on.
            if(_charges == 0) active = false;
            RefreshDisplay();
        }

        private void RefreshDisplay() {
            countText.text = _charges.ToString("N0");

            // Each redraw hides the hint and restores its full opacity.
            hint.SetActive(false);
            hint.alpha = 1;

            if(active) {
                buyableState.SetActive(false);
                countState.SetActive(false);
                activeState.SetActive(true);
            } else if(_charges > 0) {
                buyableState.SetActive(false);
                countState.SetActive(true);
                activeState.SetActive(false);
            } else {
                buyableState.SetActive(true);
                countState.SetActive(false);
                activeState.SetActive(false);
            }
        }

        private void OnClick() {
            // Stops a running hint fade, so two timers never drive the same hint.
            if(_pendingPromise != null) {
                App.promiseTimer.Cancel(_pendingPromise);
                _pendingPromise = null;
            }

            // Toggling needs at least one charge and a closed popup; with zero charges the buy
            // popup opens instead.
            if(_charges >= 1 && !_controller.IsBoosterPopupOpen()) {
                active = !active;
                RefreshDisplay();

                if(active) {
                    // The first effect value fills the bonus placeholder of this booster type's
                    // short text.
                    hintText.text = Models.i18n.Get("booster_" + _booster.type + "_short", 
                                                    "bonus", _booster.effects.First().Value);
                    hint.SetActive(true);
                    // The hint stays fully visible for 1.5 s and then fades as 2.5 minus the
                    // elapsed time: 1 at 1.5 s, 0.5 at 2 s. At 2.5 s it is hidden, its alpha is
                    // reset and the wait ends by returning true.
                    _pendingPromise = App.promiseTimer.WaitUntil(timeData => {
                        if(timeData.elapsedTime >= 2.5f) {
                            hint.SetActive(false);
                            hint.alpha = 1;
                            return true;
                        } else if(timeData.elapsedTime >= 1.5f) {
                            hint.alpha = 2.5f - timeData.elapsedTime;
                        }
                        return false;
                    });
                } else {
                    hint.SetActive(false);
                    hint.alpha = 1;
                }

                FireChange();
            } else {
                _controller.OnBoosterButtonOpenPage(_booster);
            }
        }

        void Update() {
            // A hold longer than 0.5 s opens the buy popup. Clearing _pointerDown makes the later
            // pointer-up return early, so the hold does not also toggle.
            if(_pointerDown && Time.time - _clickTimer > 0.5f) {
                _controller.OnBoosterButtonOpenPage(_booster);
                _pointerDown = false;
            }
        }

        private void FireChange() {
            if(Changed != null) Changed();
        }

        public void OnPointerDown(PointerEventData eventData) {
            _clickTimer = Time.time;
            _pointerDown = true;
        }

        public void OnPointerUp(PointerEventData eventData) {
            if(!_pointerDown) return;
            OnClick();
            _pointerDown = false;
        }
    } 
}
