/*
 * Fullscreen settings window that shows the navigation's current subpage again whenever it is
 * enabled.
 */
namespace prefabs.settings
{
	public class SettingsPageController : FullscreenWindow
	{
		public FullscreenSubpageNavigation navigation;

		void OnEnable()
		{
			navigation.ShowCurrent();
		}
	}
}
