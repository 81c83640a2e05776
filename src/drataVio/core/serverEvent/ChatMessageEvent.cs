/*
 * Server event wrapping a chat Message; Fire hands the instance to the static On handlers if there
 * are any.
 */
using drataVio.models;
using drataVio.models.chat;

namespace drataVio.core.serverEvent
{
	public class ChatMessageEvent : IServerEvent
	{
		public Message message;

		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public delegate void OnChatMessageEventDelegate(ChatMessageEvent e);

		public static event OnChatMessageEventDelegate On;
	}
}
