/*
 * Renders one post as a chat bubble. Init sets the message and the own-or-other layout, then calls
 * Accept on the writer, which dispatches to the matching Visit overload to fill the logo and the
 * name-and-date line. Each overload chooses the displayed name: the user name, the group text or
 * the localized "admin".
 */
using System;
using drataVio.models;
using drataVio.models.messaging;
using drataVio.models.profiles;
using models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.messaging
{
    public class ThreadPost : MonoBehaviour, IProfileView
    {
        public Logo logo;
        public Text message;
        public Text nameAndDate;
        public Image bg;
        public LayoutGroup logoContainer;

        private Post _post;

        public void Init(Post post, bool isOwn)
        {
            _post = post;
            message.text = _post.message;
            _post.writer.Accept(this);
            // Own posts move the logo to the second position, right-align the caption and use a
            // blue background; other posts stay left-aligned and green.
            logoContainer.transform.SetSiblingIndex(isOwn ? 1 : 0);
            nameAndDate.alignment = isOwn ? TextAnchor.LowerRight : TextAnchor.LowerLeft;
            bg.color = isOwn ? BraretiaColor.BLUE_A32 : BraretiaColor.GREEN_A32;
        }

        private void SetNameAndDate(string who, DateTime when)
        {
            // Gives the name followed by the short date and short time, formatted with the current
            // culture.
            nameAndDate.text = who + ", " +
                               when.ToString("d") + ", " + when.ToString("t");
        }

        public void Visit(IUserProfile profile)
        {
            logo.SetData(profile, profile.userID > 0);
            SetNameAndDate(profile.name, _post.dt.ToLocalTime());
        }

        /// <summary>
        /// NPC writers leave the logo and the name-and-date text as they are.
        /// </summary>
        public void Visit(INpcProfile profile)
        {
        }

        public void Visit(IGroupProfile profile)
        {
            logo.SetData(profile, profile.groupID > 0);
            SetNameAndDate(GroupHelpers.GroupText(profile), _post.dt.ToLocalTime());
        }

        public void Visit(IAdminProfile profile)
        {
            logo.SetData(profile);
            SetNameAndDate(Models.i18n.Get("admin"), _post.dt.ToLocalTime());
        }
    }
}
