/*
 * Fullscreen settings subpage whose title is the localized "account" text.
 */
using drataVio.models;

namespace prefabs.settings
{
    public class AccountPage : AFullscreenSubpage
    {
        public override string GetTitle()
        {
            return Models.i18n.Get("account");
        }
    }
}
