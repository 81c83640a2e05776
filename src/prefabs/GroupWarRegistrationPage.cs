/*
 * Shows whether the user's group is registered for a group war and lets members with the right
 * register or unregister it. Refresh rebuilds the view from Models.group.groupWarRegistration
 * whenever Group.Changed fires while the page is enabled, and after either server action succeeds.
 * The click handlers check the same rules locally first and show an error dialog instead of
 * sending a request.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class GroupWarRegistrationPage : Page {
        public Button registerButton;
        public Button unregisterButton;
        public Logo logo;
        public Text regText;
        public GameObject noWarHint;

        public override string GetTitle() {
            return Models.i18n.Get("groupSectorTitle");
        }

        private void OnEnable() {
            Group.Changed += OnGroupChanged;
        }

        private void OnDisable() {
            Group.Changed -= OnGroupChanged;
        }

        private void Refresh() {
            // With no group, or with a war already running, there is nothing to register, so the
            // window is closed instead of updated.
            if(!Models.user.hasGroup) {
                Window.Hide();
                return;
            }

            if(Models.group.groupWar != null) {
                Window.Hide();
                return;
            }

            var reg = Models.group.groupWarRegistration;

            if(reg == null) {
                unregisterButton.SetActive(false);
                // Register is offered only when the user has the right and the group is ready, and
                // the registration panel is hidden.
                registerButton.SetActive(Models.group.CanMyUserRegisterForGroupWar() && Models.group.IsGroupReadyForGroupWar());
                regText.transform.parent.gameObject.SetActive(false);
                noWarHint.SetActive(true);
            } else {
                // The member name in bold blue and the registration time as local short time ("t")
                // in bold green fill the localized template.
                var regStr = Models.i18n.Get("groupWar.registration.memberText", "name", reg.member.name.Bold().Color(BraretiaColor.BLUE), "time", reg.dt.ToLocalTime().ToString("t").Bold().Color(BraretiaColor.GREEN));
                regText.text = regStr;
                registerButton.SetActive(false);
                unregisterButton.SetActive(Models.group.CanMyUserUnregisterFromGroupWar());
                regText.transform.parent.gameObject.SetActive(true);
                noWarHint.SetActive(false);
                logo.SetData(reg.member, true);
            }
        }

        public void OnRegisterClick() {
            if(!Models.group.IsGroupReadyForGroupWar()) {
                Dialog.Error(Models.i18n.Get("groupWar.registration.errMinMembers"));
                return;
            }

            if(!Models.group.CanMyUserRegisterForGroupWar()) {
                Dialog.Error(Models.i18n.Get("groupWar.errNoRight"));
                return;
            }

            // Refresh runs in the success callback, so the buttons change only after the server
            // answers.
            new RegisterForGroupWar(new ActionButton(registerButton)).Run(result => Refresh());
        }

        public void OnUnregisterClick() {
            if(!Models.group.CanMyUserUnregisterFromGroupWar()) {
                Dialog.Error(Models.i18n.Get("groupWar.errNoRight"));
                return;
            }

            new UnregisterFromGroupWar(new ActionButton(unregisterButton)).Run(result => Refresh());
        }

        public void OnGroupChanged() {
            Refresh();
        }
    }
}
