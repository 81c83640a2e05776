/*
 * A tabbed group page whose navigation items carry AFullscreenSubpage payloads. Switching tabs
 * turns the old subpage off, turns the new one on and shows its title. The first tab is my group
 * when the user has a group, otherwise search. While enabled, it listens for user and group model
 * changes. Each change updates which tabs are visible and falls back to a visible tab if the
 * current one is hidden.
 */
using drataVio.models;
using drataVio.models.profiles;
using drataVio.core;
using prefabs.profile;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.group {
	public class GroupPageController : FullscreenWindow, INavigationChangeListener {
		public Text title;
		public NavItemGroup navigation;
		public NavItem myGroupButton;
		public NavItem groupWarsButton;
		public NavItem editButton;
		public NavItem searchButton;
		public NavItem createButton;

		private void Awake() {
			navigation.Register(this);
			SetPage(Models.user.hasGroup ? myGroupButton : searchButton);
		}

		private void OnEnable() {
			Models.AddListener(Models.Types.user | Models.Types.group, Refresh);
		}

		private void OnDisable() {
			Models.RemoveListener(Refresh);
		}

		private void SetPage(NavItem navItem) {
			// Picking the current tab again does nothing.
			if (navItem == navigation.current) {
				return;
			}

			// navigation.current still holds the old item here, so it is passed as the previous
			// page before SetCurrent moves it.
			SwitchPage(navigation.current, navItem);
			navigation.SetCurrent(navItem);
		}

		private void SwitchPage(NavItem previousItem, NavItem currentItem) {
			if (previousItem) {
				previousItem.GetPayloadAs<AFullscreenSubpage>().SetState(false);	
			}
			AFullscreenSubpage page = currentItem.GetPayloadAs<AFullscreenSubpage>();
			page.SetState(true);
			title.text = page.GetTitle();
		}

		public void ShowMyGroup() {
			SetPage(myGroupButton);
		}

		public void ShowSearch() {
			SetPage(searchButton);
		}

		private void Refresh() {
			bool isInGroup = Models.user.hasGroup;
			bool isBossSic = GroupHelpers.CanEditGroup(Models.group);

			myGroupButton.SetActive(isInGroup);
			groupWarsButton.SetActive(isInGroup);
			editButton.SetActive(isInGroup && isBossSic);
			createButton.SetActive(!isInGroup);

			if (!navigation.current.gameObject.activeSelf) {
				SetPage(Models.user.hasGroup ? myGroupButton : searchButton);
			}
		}

		public void OnNavigationChange(NavigationEvent evt) {
			// The create tab is blocked when the user cannot create a group: a feedback message
			// shows and the event is cancelled before any switch.
			if (evt.currentItem == createButton && !Models.user.CanCreateGroup()) {
				Feedback.AddFeedbackMessage(Models.i18n.Get("tutorial.step.groupNoClanTent")).Show();
				evt.Cancel();
				return;
			}
			SwitchPage(evt.previousItem, evt.currentItem);
		}
	}
}
