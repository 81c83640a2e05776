/*
 * A fullscreen window that takes a four-character PIN and sends it with the AddDeviceWithPin
 * action. The submit button is enabled only when the input holds exactly four characters and no
 * request is pending. _requestRunning is set before the request and cleared on success or failure.
 * On success a confirmation dialog opens and the window hides. Closing the window opens
 * LoginWithCredentials.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;


namespace prefabs
{
    public class EnterPin : FullscreenWindow
    {

        private const int PIN_LENGTH = 4;

        public InputField pinInput;
        public Button submit;

        private bool _requestRunning = false;

        private void Awake()
        {
            // Sets the starting button state before any edit event arrives.
            OnPinValueChanged();
        }

        public void OnPinValueChanged()
        {
            submit.interactable = pinInput.text.Length == PIN_LENGTH && !_requestRunning;
        }

        public void OnSubmitPinClick()
        {
            Sound.BUTTON.Play();

            // Checks the length again, so a call with the wrong length sends nothing.
            if (pinInput.text.Length != PIN_LENGTH)
                return;

            _requestRunning = true;

            new AddDeviceWithPin(
                new ActionButton(submit),
                pinInput.text
            ).Run(a => {
                Dialog.Ok(
                    Models.i18n.Get("addDeviceWithCredentialsDialogTitle"),
                    Models.i18n.Get("addDeviceWithCredentialsDialogText")
                );
                Hide();
                _requestRunning = false;
            }, a => {
                _requestRunning = false;
            });
        }

        public override void OnCloseClick()
        {
            Sound.BUTTON.Play();
            Fullscreen.Show<LoginWithCredentials>();
        }
    }
}
