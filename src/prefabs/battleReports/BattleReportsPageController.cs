/*
 * Switches the reports window between the reports and revenge subpages, which are held as NavItem
 * payloads. It turns the old subpage off, turns the new one on and copies its title into the
 * header.
 */
using scene.audio;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace prefabs.battleReports
{
	public class BattleReportsPageController : FullscreenWindow, INavigationChangeListener
	{
		public Text title;

		public NavItemGroup navigation;

		public NavItem reportsNavItem;

		public NavItem revengeNavItem;

		private void Awake()
		{
			navigation.Register(this);

			SetPage(reportsNavItem);
		}

		private void SetPage(NavItem navItem)
		{
			// Choosing the current item does nothing, so the page is not switched off and on
			// again.
			if (navItem == navigation.current)
			{
				return;
			}

			SwitchPage(navigation.current, navItem);

			navigation.SetCurrent(navItem);
		}

		private void SwitchPage(NavItem previousItem, NavItem currentItem)
		{
			// A null or destroyed previous item is skipped, and only the new page is enabled.
			if (previousItem)
			{
				previousItem.GetPayloadAs<AFullscreenSubpage>().SetState(false);
			}

			var currentPage = currentItem.GetPayloadAs<AFullscreenSubpage>();
			currentPage.SetState(true);

			title.text = currentPage.GetTitle();
		}

		#region Actions

		public void ShowReportsPage()
		{
			SetPage(reportsNavItem);
		}

		public void ShowRevengePage()
		{
			SetPage(revengeNavItem);
		}

		#endregion

		public void OnNavigationChange(NavigationEvent evt)
		{
			SwitchPage(evt.previousItem, evt.currentItem);
		}
	}
}
