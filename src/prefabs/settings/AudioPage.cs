/*
 * Audio subpage whose title is the translated "setting_volume" text.
 */
using drataVio.models;

namespace prefabs.settings
{
	public class AudioPage : AFullscreenSubpage
	{
		public override string GetTitle()
		{
			return Models.i18n.Get("setting_volume");
		}
	}
}
