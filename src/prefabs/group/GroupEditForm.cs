/*
 * Holds the group name, tag and profile text inputs that the create and edit pages share, and
 * validates them into an InputValues object.
 */
using drataVio.core;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.group {
    public class GroupEditForm : MonoBehaviour {
        public InputField nameInput;
        public InputField tagInput;
        public InputField profileTextInput;

        public void InitForMyGroup() {
            nameInput.text = Models.group.name;
            tagInput.text = Models.group.tag;
            profileTextInput.text = Models.group.profileText;
        }

        /// <summary>
        /// All fields are trimmed first. The name must pass CheckLength(3, 31) and the tag
        /// CheckLength(2, 4), while the profile text is not checked. On failure an error dialog is
        /// shown and null is returned, which callers treat as an abort.
        /// </summary>
        public InputValues GetValues() {
            var values = new InputValues {
                name = nameInput.text.Trim(),
                tag = tagInput.text.Trim(),
                profileText = profileTextInput.text.Trim()
            };

            if(!values.name.CheckLength(3, 31)) {
                Dialog.Error(Models.i18n.Get("group.create.nameLengthError"));
                return null;
            }

            if(!values.tag.CheckLength(2, 4)) {
                Dialog.Error(Models.i18n.Get("group.create.tagLengthError"));
                return null;
            }

            return values;
        }

        public class InputValues {
            public string name;
            public string tag;
            public string profileText;
        }
    }
}
