/*
 * Settings row for deleting the account. While enabled, it relabels its texts whenever a
 * localization change event fires. The button plays a sound and opens a confirmation dialog.
 * Confirming runs DeleteUser bound to the delete button, and the app quits on success.
 */
using drataVio;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.settings
{
    public class DeleteAccountSettingEntity : MonoBehaviour
    {
        public Text labelText;
        public Text hintText;
        public Text buttonText;
        public Button deleteButton;

        private void OnEnable()
        {
            // The texts are written only when a change event arrives while the row is enabled.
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
            buttonText.text = Models.i18n.Get("delete");
            labelText.text = Models.i18n.Get("setting_delete");
            hintText.text = Models.i18n.Get("setting_delete_hint");
        }

        // OnButtonClick: called by Editor
        public void OnButtonClick()
        {
            scene.audio.Sound.BUTTON.Play();
            Dialog.Show
            (
                Models.i18n.Get("deleteAccountDialogTitle"),
                Models.i18n.Get("deleteAccountDialogText"),
                Models.i18n.Get("deleteAccount"),
                () => new DeleteUser(new ActionButton(deleteButton)).Run((a) => App.Quit()),
                Models.i18n.Get("cancel")
            );
        }
    }
}
