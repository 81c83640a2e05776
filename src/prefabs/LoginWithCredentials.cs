/*
 * Login screen for an existing account identified by username or email. Once the input reaches a
 * minimum length, a device PIN is requested and the PIN entry screen shown. A PIN can also be
 * entered directly, and Facebook login fetches a token and closes the window when the account is
 * connected or after the device is migrated. Closing returns to the name-or-login screen instead
 * of just hiding.
 */
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using prefabs;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class LoginWithCredentials : FullscreenWindow
    {
        /// <summary>
        /// Shortest accepted username or email. Shorter input marks the field red and blocks the
        /// PIN request.
        /// </summary>
        private const int MIN_LENGTH = 5;

        public InputField usernameOrEmailInput;
        public GameObject orContainer;
        public GameObject socialLogin;
        public Button sendDevicePinButton;

        private void Awake()
        {
        }

        public void OnUsernameOrEmailValueChanged()
        {
            // Example: 'abcd' (4 characters) turns the field background red; this method sets no
            // other color.
            if (usernameOrEmailInput.text.Length < MIN_LENGTH)
            {
                usernameOrEmailInput.GetComponent<Image>().color = Color.red;
            }
        }

        public void OnSendDevicePinClick()
        {
            scene.audio.Sound.BUTTON.Play();

            // Shorter input is ignored apart from the click sound already played.
            if(usernameOrEmailInput.text.Length >= MIN_LENGTH)
                new SendDevicePin(new ActionButton(sendDevicePinButton), usernameOrEmailInput.text)
                    .Run(delegate(DefaultResult a)
                    {
                        Fullscreen.Show<EnterPin>();
                    });
        }

        public void OnEnterPinClick()
        {
            scene.audio.Sound.BUTTON.Play();
            Fullscreen.Show<EnterPin>();
        }

        public void OnFacebookLoginClick()
        {
            scene.audio.Sound.BUTTON.Play();

            FacebookHelper.GetAccessToken()
                .Then(delegate (string accessToken)
                {
                    // 'connected' and a confirmed 'migration' close this window. 'otherAccount'
                    // only shows a dialog and the window stays open.
                    new AddCredentialsFacebook(accessToken)
                        .Run(delegate(AddCredentialsFacebook.Result result)
                        {
                            // facebook-account "other"
                            if(result.accountStatus == "otherAccount")
                                Dialog.Ok(Models.i18n.Get("facebookOtherAccountTitle"), 
                                    Models.i18n.Get("facebookOtherAccountText"));
                            // facebook-account "no-obo"
                            else if (result.accountStatus == "migration")
                                Dialog.YesNo(Models.i18n.Get("facebookMigrationTitle"), 
                                    Models.i18n.Get("facebookMigrationText"), 
                                    () => new AddDeviceWithFacebook(accessToken)
                                        .Run(delegate(DefaultResult a)
                                        {
                                            Hide();
                                        })
                                );
                            // login "connected"
                            else if (result.accountStatus == "connected") 
                            {
                                Hide();
                            }
                        }
                    );
                })
                .Done();
        }

        /// <summary>
        /// Replaces the base close behaviour, so the user lands on the name-or-login screen.
        /// </summary>
        public override void OnCloseClick()
        {
            scene.audio.Sound.BUTTON.Play();
            Fullscreen.Show<NameOrLogin>();
        }
    }
}
