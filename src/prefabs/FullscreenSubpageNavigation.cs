/*
 * Switches between fullscreen subpages so that only one nav item and its page are enabled.
 * ShowCurrent must run first, because its Init disables every item and page and selects the first
 * one. Click handlers and ShowPage read _current without a null check.
 */
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	/// <summary>
	/// Manages nav items that can show and hide fullscreen subpages.
	/// </summary>
	public class FullscreenSubpageNavigation : MonoBehaviour
	{
		public Text titleText;
		public FullscreenNavItemForSubpage[] navItems;
		protected FullscreenNavItemForSubpage _current;

		public void OnClickSubpageNavItem(FullscreenNavItemForSubpage navItem)
		{
			scene.audio.Sound.BUTTON.Play();
			ShowPage(navItem);
		}

		public void ShowCurrent()
		{
			Init();
			ShowPage(_current);
		}

		protected void Init()
		{
			if (_current == null)
			{
				foreach (var navItem in navItems)
				{
					navItem.SetState(false);
					navItem.targetSubpage.SetState(false);
				}
				_current = navItems[0];
			}
		}

		public void ShowPage(FullscreenNavItemForSubpage navItem)
		{
			// Disables the old item before enabling the new one. If both are the same item, it
			// ends up enabled again and the title is refreshed.
			_current.SetState(false);
			_current.targetSubpage.SetState(false);
			_current = navItem;
			_current.SetState(true);
			_current.targetSubpage.SetState(true);
			titleText.text = _current.targetSubpage.GetTitle();
		}
	}
}
