/*
 * Tags a fullscreen nav item with the chat channel that ChatNavigation opens when it is clicked.
 */
using drataVio.models.types;
using Chat = drataVio.models.types.Chat;

namespace prefabs
{
    public class ChatNavItem : FullscreenNavItem
    {
        public Chat.Channel channel;
    }
}
