/*
 * Settings row for linking a Facebook login. Its label texts are set once in Awake, and the button
 * colour and caption follow user change events while the row is enabled. A click on a linked
 * account confirms and then removes the credentials before logging out of Facebook. Otherwise it
 * gets an access token and sends it to the server. It shows a dialog for the returned account
 * status and refreshes the button.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.settings
{
    public class FacebookSettingEntity : MonoBehaviour
    {
        public Color buttonColorDefault;
        public Color buttonColorConnected;
        public Text labelText;
        public Text hintText;
        public Text buttonText;
        public Image buttonImage;
        public Button button;

        private void Awake()
        {
            labelText.text = Models.i18n.Get("setting_facebook");
            hintText.text = Models.i18n.Get("setting_facebook_hint");
        }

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
            Refresh();
        }

        private void Refresh()
        {
            buttonImage.color = Models.user.hasFacebook ? buttonColorConnected : buttonColorDefault;
            buttonText.text = Models.user.hasFacebook ? Models.i18n.Get("connected") : Models.i18n.Get("connect");
        }

        public void OnButtonClick()
        {
            scene.audio.Sound.BUTTON.Play();
            if (Models.user.hasFacebook)
            {                
                // Nothing happens when the player declines, and the button state is left
                // unchanged.
                Dialog.YesNo(Models.i18n.Get("removeFacebookTitle"), Models.i18n.Get("removeFacebookText"),
                delegate
                {
                    new RemoveCredentialsFacebook(new ActionButton(button)).Run((a) =>
                    {
                        // Logs out of Facebook only after the server has removed the credentials.
                        FacebookHelper.Logout();
                    });
                }, null, null);
            }
            else
            {
                // The promise chain runs the server request only once a token is obtained. Done
                // ends the chain.
                FacebookHelper.GetAccessToken().Then(delegate (string accessToken)
                {
                    new AddCredentialsFacebook(accessToken).Run((AddCredentialsFacebook.Result result) =>
                    {
                        // A status outside these three shows no dialog but still refreshes the
                        // button.
                        switch (result.accountStatus)
                        {
                            case "otherAccount":
                                Dialog.Ok(Models.i18n.Get("facebookOtherAccountTitle"), Models.i18n.Get("facebookOtherAccountText"));
                                break;
                            case "migration":
                                Dialog.YesNo(Models.i18n.Get("facebookMigrationTitle"), Models.i18n.Get("facebookMigrationText"),
                                delegate
                                {
                                    // Accepting migration resends the same token through a
                                    // different action.
                                    new AddDeviceWithFacebook(accessToken).Run();
                                },
                                null, null);
                                break;
                            case "connected":
                                Dialog.Ok(Models.i18n.Get("addFacebookCredentialsSuccessfulTitle"), Models.i18n.Get("addFacebookCredentialsSuccessfulText"));
                                break;
                        }
                        Refresh();
                    });
                }).Done();
            }
        }
    }
}
