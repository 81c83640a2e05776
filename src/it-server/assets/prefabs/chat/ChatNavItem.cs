using drataVio.models.types;

namespace prefabs
{
    public class ChatNavItem : FullscreenNavItem
    {
        public Chat.Channel channel;
    }
}
