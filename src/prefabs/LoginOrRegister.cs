/*
 * Drives the email-based register-or-login screen. Each edit of the email field is validated and,
 * unless already resolved, checked against the server; the result sets the button label and
 * decides whether a click later sends a device PIN or adds credentials. The screen listens to
 * User.Changed only while enabled, and once the user has an email or Facebook credential it moves
 * on to verification or naming, or closes. A Facebook path fetches an access token and reacts to
 * the account status the server returns.
 */
using System;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using prefabs;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class LoginOrRegister : FullscreenWindow
    {
        public InputField emailInput;
        public Button loginOrRegisterButton;
        public Text loginOrRegisterText;
        public GameObject alreadyRegisteredHint;
        public GameObject facebookPopupHint;
        public GameObject topBar;
        public Text title;

        /// <summary>
        /// Email whose existence result can be reused for any later input that starts with it. Null
        /// means every change must be checked against the server again.
        /// </summary>
        private string _uniquePrefix;
        /// <summary>
        /// Result of the last completed existence check. It chooses between sending a device PIN
        /// and adding credentials on click.
        /// </summary>
        private bool _emailExists;

        private void Awake()
        {
            loginOrRegisterText.text = title.text = Models.i18n.Get("registerOrLogin");
            // Starts disabled until OnEmailValueChanged sees a valid address.
            loginOrRegisterButton.interactable = false;
        }

        private void OnEnable()
        {
            User.Changed += OnUserChanged;
        }

        private void OnDisable()
        {
            User.Changed -= OnUserChanged;
        }

        private void OnUserChanged()
        {
            // Reacts only once an email or Facebook credential exists. Verification comes before
            // naming, and the window hides only when neither is pending.
            if(Models.user.hasEmail || Models.user.hasFacebook)
            {
                if(Models.user.needsVerification)
                    Fullscreen.Show<VerifyEmail>();
                else if(string.IsNullOrEmpty(Models.user.name))
                    Fullscreen.Show<NameOrLogin>();
                else
                    Hide();
            }
        }

        public void OnEmailValueChanged()
        {
            // Any edit clears the previous 'already registered' hint until a new check says
            // otherwise.
            alreadyRegisteredHint.SetActive(false);
            string email = emailInput.text.Trim();
            bool valid = Utilities.IsValidEmail(email);

            if (!valid)
            {
                loginOrRegisterButton.interactable = false;
            }
            else if (_uniquePrefix != null && email.StartsWith(_uniquePrefix))
            {
                // We already know if the email exists or not.
                loginOrRegisterButton.interactable = true;
            }
            else
            {
                // Unresolved address: ask the server, passing the button to the action wrapped in
                // an ActionButton.
                new CheckEmailExists(new ActionButton(loginOrRegisterButton), email)
                    .Run(delegate(CheckEmailExists.Result result)
                    {
                        if (result.emailExists)
                        {
                            alreadyRegisteredHint.SetActive(true);
                            loginOrRegisterText.text = Models.i18n.Get("login");
                        }
                        else
                        {
                            loginOrRegisterText.text = Models.i18n.Get("register");
                        }
                        _uniquePrefix = result.uniquePrefix ? email : null;
                        _emailExists = result.emailExists;
                    }, delegate(CheckEmailExists.Result a)
                    {
                        // On failure the cached prefix is dropped, so the next edit checks again.
                        _uniquePrefix = null;
                    });
            }
        }

        public void OnStartGameClick()
        {
            // Ignores clicks while the button is not interactable.
            if (!loginOrRegisterButton.interactable)
                return;

            scene.audio.Sound.BUTTON.Play();

            string email = emailInput.text.Trim();

            // Known account: send a PIN to the device and go to PIN entry. Otherwise register the
            // address as new credentials.
            if (_emailExists)
                new SendDevicePin(new ActionButton(loginOrRegisterButton), email)
                    .Run(delegate(DefaultResult a)
                    {
                        Fullscreen.Show<EnterPin>();
                    });
            else
                new drataVio.core.actions.AddCredentials(new ActionButton(loginOrRegisterButton), email).Run();
        }

        public void OnFacebookLoginClick()
        {
            scene.audio.Sound.BUTTON.Play();
            facebookPopupHint.SetActive(true);
            
            FacebookHelper.GetAccessToken()
                .Then(delegate (string accessToken)
                {
                    // Only 'otherAccount' and 'migration' get a reaction here; migration asks
                    // first, then adds this device with the same token. Any other status shows no
                    // dialog.
                    new AddCredentialsFacebook(accessToken)
                        .Run(delegate(AddCredentialsFacebook.Result result)
                        {
                            // facebook-account "other"
                            if (result.accountStatus == "otherAccount")
                                Dialog.Ok(Models.i18n.Get("facebookOtherAccountTitle"), 
                                    Models.i18n.Get("facebookOtherAccountText"));

                            // facebook-account "no-obo"
                            else if (result.accountStatus == "migration")
                                Dialog.YesNo(Models.i18n.Get("facebookMigrationTitle"), 
                                    Models.i18n.Get("facebookMigrationText"), 
                                    () => new AddDeviceWithFacebook(accessToken).Run());
                        }
                    );
                })
                .Done();
        }
    }
}
