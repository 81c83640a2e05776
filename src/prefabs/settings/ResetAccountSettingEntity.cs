/*
 * Settings row for resetting the account. While enabled, its texts are relabelled on localization
 * change events. A click asks for confirmation. Confirming runs ResetUser bound to the reset
 * button and reloads the app once it succeeds.
 */
using drataVio;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.settings
{
    public class ResetAccountSettingEntity : MonoBehaviour
    {
        public Text labelText;
        public Text buttonText;
        public Text hintText;
        public Button resetbutton;

        private void OnEnable()
        {
            ChangeEventSource<Localization>.Changed += OnLocalizationChanged;
        }

        private void OnDisable()
        {
            ChangeEventSource<Localization>.Changed -= OnLocalizationChanged;
        }

        private void OnLocalizationChanged()
        {
            Refresh();
        }

        private void Refresh()
        {
            buttonText.text = Models.i18n.Get("reset");
            labelText.text = Models.i18n.Get("setting_reset");
            hintText.text = Models.i18n.Get("setting_reset_hint");
        }

        // OnButtonClick: called by Editor
        public void OnButtonClick()
        {
            scene.audio.Sound.BUTTON.Play();
            Dialog.Show
            (
                Models.i18n.Get("resetAccountDialogTitle"),
                Models.i18n.Get("resetAccountDialogText"),
                Models.i18n.Get("resetAccount"),
                () => new ResetUser(new ActionButton(resetbutton)).Run((a) => App.Reload()),
                Models.i18n.Get("cancel")
            );
        }
    }
}
