/*
 * Lets the user create a group from the shared edit form and logo editor, and starts each visit
 * with a random logo. Submit validates through GroupEditForm and sends CreateGroup; on success the
 * parent controller switches to the group's page.
 */
using drataVio.core.actions;
using drataVio.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.group {
    public class GroupCreatePage : AFullscreenSubpage {
        public GroupEditForm editForm;
        public GroupLogoEditor logoEditor;
        public Button createButton;
        public GroupPageController parent;

        private void OnEnable() {
            InitRandomLogo();
        }

        public override string GetTitle() {
            return Models.i18n.Get("groupCreate");
        }

        public void OnRandomLogoClick() {
            Sound.BUTTON.Play();
            InitRandomLogo();
        }

        public void OnSubmitClick() {
            Sound.BUTTON.Play();

            var values = editForm.GetValues();
            
            // GetValues has already shown an error dialog when it returns null.
            if(values == null) {
                return;
            }

            new CreateGroup(new ActionButton(createButton), values.name, values.tag, values.profileText, logoEditor.GetCurrentImage()).Run(result => parent.ShowMyGroup());
        }

        private void InitRandomLogo() {
            // Random.Range with ints excludes its maximum, so the +1 makes signs run from 1 to
            // Count (Count 12 gives 1 to 12), while colors run from 0 to Length - 1. The result
            // uses the "sign.signColor.shieldColor" string format.
            var countSigns = scene.ResourceHolder.logoGroupSignsNamed.Count + 1;
            var countColors = drataVio.models.Group.LOGO_COLOR.Length;
            var image = Random.Range(1, countSigns) + "." + Random.Range(0, countColors) + "." + Random.Range(0, countColors);
            logoEditor.SetImage(image);
        }
    }
}
