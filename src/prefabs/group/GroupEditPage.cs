/*
 * Edits the user's group. OnEnable fills the form, the logo editor and the motd input from
 * Models.group. Submit sends one ModifyGroup request for each field that differs from the stored
 * value. The delete button is shown only while the page is enabled, and deletion asks for
 * confirmation first.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using scene.audio;
using UnityEngine.UI;

namespace prefabs.group {
    public class GroupEditPage : AFullscreenSubpage {
        public GroupEditForm editForm;
        public GroupLogoEditor logoEditor;
        public Button saveButton;
        public Button deleteButton;
        public InputField motdInput;
        public GroupPageController parent;

        private void OnEnable() {
            editForm.InitForMyGroup();
            logoEditor.InitForMyGroup();
            motdInput.text = Models.group.motd;
            deleteButton.SetActive();
        }

        private void OnDisable() {
            deleteButton.SetActive(false);
        }

        public override string GetTitle() {
            return GroupHelpers.GroupText(Models.group);
        }

        public void OnSubmitClick() {
            Sound.BUTTON.Play();

            var values = editForm.GetValues();
            // Invalid input aborts the whole save, so no field is sent.
            if(values == null) return;
            var motd = motdInput.text.Trim();
            var imageStr = logoEditor.GetCurrentImage();

            // Unchanged fields send nothing. Each request shares saveButton and runs without a
            // callback.
            if(values.name != Models.group.name) {
                new ModifyGroup(new ActionButton(saveButton), "name", values.name).Run();
            }

            if(values.tag != Models.group.tag) {
                new ModifyGroup(new ActionButton(saveButton), "tag", values.tag).Run();
            }

            if(values.profileText != Models.group.profileText) {
                new ModifyGroup(new ActionButton(saveButton), "profileText", values.profileText).Run();
            }

            if(motd != Models.group.motd) {
                new ModifyGroup(new ActionButton(saveButton), "motd", motd).Run();
            }

            if(imageStr != Models.group.image) {
                new ModifyGroup(new ActionButton(saveButton), "image", imageStr).Run();
            }

            // The page switches back without waiting for the requests to finish.
            parent.ShowMyGroup();
        }

        public void OnDeleteGroupClick() {
            Sound.BUTTON.Play();
            Dialog.YesNo(Models.i18n.Get("group.delete.title"), Models.i18n.Get("group.delete.text"), () => {
                // The parent fullscreen window is hidden only after the server confirms the
                // deletion.
                new DeleteGroup(new ActionButton(deleteButton)).Run(result => Fullscreen.Hide(parent));
            });
        }
    }
}
