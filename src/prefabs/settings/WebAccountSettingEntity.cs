/*
 * Settings row for the web account. Its label follows localization events, while the button
 * colour, caption and hint follow user events, all only while enabled. A click opens the
 * AddCredentials fullscreen page, which is used for both connecting and editing.
 */
using drataVio;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.settings
{
    public class WebAccountSettingEntity : MonoBehaviour
    {
        public Color buttonColorDefault;
        public Color buttonColorConnected;
        public Text labelText;
        public Text hintText;
        public Text buttonText;
        public Button button;
        public Image buttonImage;

        private void OnEnable()
        {
            ChangeEventSource<User>.Changed += OnUserChanged ;
            ChangeEventSource<Localization>.Changed += OnLocalizationChanged;
        }

        private void OnDisable()
        {
            ChangeEventSource<User>.Changed -= OnUserChanged;
            ChangeEventSource<Localization>.Changed -= OnLocalizationChanged;
        }

        private void OnLocalizationChanged()
        {
            labelText.text = Models.i18n.Get("setting_webAccount");
        }

        private void OnUserChanged()
        {
            buttonImage.color = Models.user.hasEmail ? buttonColorConnected : buttonColorDefault;
            // With an email on file, the hint fills the "email" placeholder with it, and the
            // caption becomes "edit" rather than "connect".
            hintText.text = Models.user.hasEmail ? Models.i18n.Get("setting_webAccount_hint_connected", "email", Models.user.email) : Models.i18n.Get("setting_webAccount_hint");
            buttonText.text = Models.user.hasEmail ? Models.i18n.Get("edit") : Models.i18n.Get("connect");
        }

        // OnButtonClick: called by Editor
        public void OnButtonClick()
        {
            scene.audio.Sound.BUTTON.Play();
            Fullscreen.Show<AddCredentials>();
        }
    }
}
