/*
 * Keeps a single pressed item among its NavItems. Each item reports clicks back to the group, and
 * the group lets the registered listener veto the change through NavigationEvent.Cancel before
 * switching. A listener must be registered before the first click. SetCurrent switches directly,
 * with no sound and no listener call.
 */
using System;
using System.Diagnostics;
using scene.audio;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace prefabs
{
	public class NavItemGroup : MonoBehaviour
	{
		public NavItem[] navItems;

		public NavItem current { get; private set; }
		INavigationChangeListener _listener;

		void Awake()
		{
			foreach (var navItem in navItems)
			{
				navItem.Register(this);
			}
		}

		/// <summary>
		/// For manually setting nav items.
		/// </summary>
		public void SetCurrent(NavItem navItem)
		{
			SwitchToCurrent(navItem);
		}

		public void SetCurrent(Func<NavItem, bool> navItemSelector)
		{
			foreach (var navItem in navItems)
			{
				// Only the first match is chosen. If nothing matches, the current item stays as it
				// is.
				if (navItemSelector.Invoke(navItem))
				{
					SwitchToCurrent(navItem);
					break;
				}
			}
		}

		public void OnNavItemClick(NavItem navItem)
		{
			if (navItem == current)
			{
				return;
			}

			Sound.BUTTON.Play();

			// previousItem is null when no item has been set yet.
			var navigationEvent = new NavigationEvent(current, navItem);
			_listener.OnNavigationChange(navigationEvent);
			if (navigationEvent.wasCancelled)
			{
				return;
			}

			SwitchToCurrent(navItem);
		}

		void SwitchToCurrent(NavItem navItem)
		{
			if (navItem == current)
			{
				return;
			}

			// On the first switch current is still null, so no item is unpressed.
			if (current)
			{
				current.SetPressed(false);
			}
			current = navItem;
			current.SetPressed(true);
		}

		public void Register(INavigationChangeListener listener)
		{
			_listener = listener;
		}
	}

	/// <summary>
	/// Callback for <see cref="NavItemGroup"/>.
	/// </summary>
	public sealed class NavigationEvent
	{
		public readonly NavItem previousItem;
		public readonly NavItem currentItem;

		public bool wasCancelled { get; private set; }

		public NavigationEvent(NavItem previousItem, NavItem currentItem)
		{
			this.previousItem = previousItem;
			this.currentItem = currentItem;
		}

		public void Cancel()
		{
			wasCancelled = true;
		}
	}
}
