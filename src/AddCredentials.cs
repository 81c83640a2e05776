/*
 * Fullscreen window where the user adds or edits an email address. Each edit re-validates the
 * address and sets the error frame and send button. Changes to the user model refill the field. A
 * click runs the add-credentials action, and the running flag keeps the button off until a
 * callback clears it.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using prefabs;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

public class AddCredentials : FullscreenWindow
{
    public InputField emailInput;
    public Image emailErrorFrame;
    public Button sendButton;
    public Text buttonText;

    bool _requestRunning;

    private void Awake()
    {
        OnEmailInputChanged();
    }

    /// <summary>
    /// Paired with the unsubscribe in OnDisable so the static event keeps no handler of an inactive
    /// window.
    /// </summary>
    private void OnEnable()
    {
        ChangeEventSource<User>.Changed += OnUserChanged;
    }

    private void OnDisable()
    {
        ChangeEventSource<User>.Changed -= OnUserChanged;
    }

    private void OnUserChanged()
    {
        // With no stored email the label reads create and the field keeps what was typed;
        // otherwise the field takes the stored address.
        if (string.IsNullOrEmpty(Models.user.email))
            buttonText.text = Models.i18n.Get("create");
        else
        {
            emailInput.text = Models.user.email;
            buttonText.text = Models.i18n.Get("edit");
        }
    }

    public void OnEmailInputChanged()
    {
        bool shouldValidate = drataVio.core.Utilities.ShouldValidateEmail(emailInput.text);
        bool isValidEmail = shouldValidate && drataVio.core.Utilities.IsValidEmail(emailInput.text);
        emailErrorFrame.SetActive(shouldValidate && !isValidEmail);
        // Stays off while a request runs, even for a valid address.
        sendButton.interactable = isValidEmail && !_requestRunning;
    }

    public void OnAddCredentialsClick()
    {
        Sound.BUTTON.Play();

        if (!Utilities.IsValidEmail(emailInput.text)) return;

        // Set before the action so that re-validation keeps the button off; both callbacks clear
        // it.
        _requestRunning = true;
        new drataVio.core.actions.AddCredentials(new ActionButton(sendButton), emailInput.text).Run(
            _ =>
            {
                Dialog.Ok(Models.i18n.Get("addCredentialsSuccessfulTitle"), Models.i18n.Get("addCredentialsSuccessfulText"));
                Hide();
                _requestRunning = false;
            }, _ =>
            {
                _requestRunning = false;
            });
    }
}
