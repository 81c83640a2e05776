/*
 * Settings row for the play platform account. It always shows the Google Play icon and texts, and
 * the button state follows user change events while enabled. A click on a linked account confirms
 * removal. On success it turns off auto-linking for the account and reloads the app. When not
 * linked, it links through the platform if that is connected, enables auto-linking, and otherwise
 * explains that the platform is not connected.
 */
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using static drataVio.core.PlayPlatformHelper;
using drataVio.models;
using drataVio.models.types;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.settings
{
    public class PlayAccountSettingEntity : MonoBehaviour
    {
        public Color buttonColorDefault;
        public Color buttonColorConnected;
        public Image icon;
        public Sprite googlePlayIcon;
        public Sprite gameCenterIcon;
        public Text labelText;
        public Text hintText;
        public Text buttonText;
        public Image buttonImage;
        public Button button;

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
            button.SetActive(true);
            buttonImage.color = Models.user.hasPlayAccount ? buttonColorConnected : buttonColorDefault;
            buttonText.text = Models.user.hasPlayAccount ? Models.i18n.Get("connected") : Models.i18n.Get("connect");
            icon.sprite = googlePlayIcon;
            labelText.text = Models.i18n.Get("setting_playAccountGooglePlay");
            hintText.text = Models.i18n.Get("setting_playAccountGooglePlay_hint");
        }

        public void OnButtonClick()
        {
            scene.audio.Sound.BUTTON.Play();

            if (Models.user.hasPlayAccount)
            {
                Dialog.YesNo(Models.i18n.Get("removeGooglePlayTitle"), Models.i18n.Get("removeGooglePlayText"), delegate
                    {
                        new RemoveCredentialsGooglePlay(new ActionButton(button)).Run(
                            delegate (DefaultResult a)
                            {
                                // Auto-linking is disabled before the reload so that the app does
                                // not relink the account on restart.
                                PlayPlatform.DisableAutoLinkForCurrentAccount();
                                App.Reload();
                            }
                        );
                    }, null, null);
            }
            else
            {
                var playPlatform = GetPlayPlatform();
                // Without a platform the click does nothing.
                if (playPlatform == null) return;

                if (playPlatform.IsConnected()) {
                    playPlatform.LinkAccount();
                    // Auto-linking is enabled straight after the link call, without waiting for a
                    // result.
                    PlayPlatform.EnableAutoLinkForCurrentAccount();
                }
                else {
                    Dialog.Ok(
                        Models.i18n.Get("googlePlayNotConnectedTitle"),
                        Models.i18n.Get("googlePlayNotConnectedText")
                    );
                }
            }
        }
    }
}
