/*
 * Feedback for a new Facebook friend. It fills the logo, a 200 by 200 profile picture, and a text
 * with the Facebook name in blue and the in-game name in green, then activates itself so the
 * feedback sound plays.
 */
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class NewFacebookFriendFeedback : AbstractFeedback<NewFacebookFriendEvent>
    {
        public Image friendFbImage;

        public Text friendText;
        public Logo friendLogo;

        private void OnEnable()
        {
            Sound.FEEDBACK.Play();
        }

        public override AbstractFeedback InitFromEvent(NewFacebookFriendEvent e)
        {
            Init(e);
            return this;
        }

        private void Init(NewFacebookFriendEvent e)
        {
            friendLogo.SetData(e.profile, true);
            FacebookHelper.LoadProfileImage(e.portalUserID, friendFbImage, new Vector2(200,200));
            friendText.text = Models.i18n.Get("feedback.newFacebookFriend.text",
                "facebookName", (e.firstName + " " + e.lastName).Color(BraretiaColor.BLUE),
                "ingameName", e.profile.name.Color(BraretiaColor.GREEN));
            // Activating last means OnEnable plays the sound only after the content is filled; an
            // object that is already active plays nothing.
            gameObject.SetActive(true);
        }
    }
}
