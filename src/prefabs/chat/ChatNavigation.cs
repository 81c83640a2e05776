/*
 * Chat channel tabs: clicks play a sound and ask the page controller to show that channel; the
 * page in turn calls SetActiveNavItem to highlight the tab. The group tab is shown only while the
 * user is in a group and updates on each user change while enabled.
 */
using System.Linq;
using models;
using scene.audio;
using drataVio.core;
using drataVio.models;
using drataVio.models.types;
using Chat = drataVio.models.types.Chat;
using UnityEngine;

namespace prefabs.chat
{
    public class ChatNavigation : MonoBehaviour
    {
        public ChatPageController page;
        public ChatNavItem[] navItems;

        void OnEnable()
        {
            User.Changed += OnUserChanged;
        }

        void OnDisable()
        {
            User.Changed -= OnUserChanged;
        }

        void OnUserChanged()
        {
            // First throws unless navItems contains a group-channel item.
            navItems.First(x => x.channel == Chat.Channel.group).gameObject.SetActive(Models.user.hasGroup);
        }

        public void OnNavClick(ChatNavItem navItem)
        {
            Sound.BUTTON.Play();
            page.ShowChannel(navItem.channel);
        }

        public void SetActiveNavItem(Chat.Channel channel)
        {
            foreach (var navItem in navItems)
            {
                // Exactly the items matching the channel get the active state; all others are
                // reset.
                navItem.SetState(navItem.channel == channel);
            }
        }

        public void OnScrollDownClick()
        {
            page.chatScroller.ScrollDown();
        }
    }
}
