/*
 * Settings subpage whose title is the translated "settings" text.
 */
using drataVio.models;

namespace prefabs.settings
{
	public class SettingsPage : AFullscreenSubpage
	{
		public override string GetTitle()
		{
			return Models.i18n.Get("settings");
		}
	}
}
