/*
 * Keeps a capped history per chat channel and relays incoming server chat messages. Init must run
 * once to create the single instance, whose constructor subscribes to chat message events; each
 * message is then stored in its channel's history and raised through OnBroadcast. The static
 * getters read those histories.
 */
using System;
using System.Collections.Generic;
using drataVio.core;
using UnityEngine;

namespace drataVio.models.chat
{
  internal sealed class Chat
  {
    public delegate void OnChatMessageBroadcast(Message msg);

    public static event OnChatMessageBroadcast OnBroadcast;

    static Chat _instance;

    /// <summary>
    /// Only these four channels exist; any other channel value makes GetChannel throw.
    /// </summary>
    private readonly Dictionary<types.Chat.Channel, ChatHistory>
      _channels = new Dictionary<types.Chat.Channel, ChatHistory>
      {
        {types.Chat.Channel.lang, new ChatHistory()},
        {types.Chat.Channel.@global, new ChatHistory()},
        {types.Chat.Channel.group, new ChatHistory()},
        {types.Chat.Channel.system, new ChatHistory()}
      };

    public static void Init()
    {
      if (_instance != null)
      {
        // A second instance would subscribe a second handler and store every message twice, so a
        // repeated Init is rejected.
        throw new InvalidOperationException("chat instance already exists");
      }

      _instance = new Chat();
    }

    private Chat()
    {
      core.serverEvent.ChatMessageEvent.On += OnChatMessage;
    }

    private void OnChatMessage(core.serverEvent.ChatMessageEvent e)
    {
      // The message is stored before it is broadcast, so listeners that read the channel already
      // find it.
      AddMessage(e.message.chatType, e.message);

      Broadcast(e.message);
    }

    private void Broadcast(Message msg)
    {
      if (OnBroadcast != null)
      {
        OnBroadcast(msg);
      }
    }

    private void AddMessage(types.Chat.Channel type, Message msg)
    {
      GetChannel(type).AddMessage(msg);
    }

    public static IEnumerable<Message> GetChannelMessages(types.Chat.Channel type, int msgNum = -1)
    {
      // A msgNum of -1 means the whole history; any other value asks for that many most recent
      // messages.
      if (msgNum == -1)
      {
        return GetChannel(type).GetAllMessages();
      }

      return GetChannel(type).GetLastMessages(msgNum);
    }

    public static Message GetCurrentSystemMessage()
    {
      return _instance._channels[types.Chat.Channel.system].GetFirstMessageAfterDt(App.ServerNow);
    }

    public static int GetMaxMessageID(types.Chat.Channel type)
    {
      if (_instance == null)
      {
        return 0;
      }

      return GetChannel(type).GetMaxMessageID();
    }

    static ChatHistory GetChannel(types.Chat.Channel channel)
    {
      if (_instance == null)
      {
        throw new InvalidOperationException("instance is null");
      }

      ChatHistory chatHistory;
      
      if (!_instance._channels.TryGetValue(channel, out chatHistory))
      {
        throw new ArgumentException("chat channel " + channel + " doesn't exist");
      }

      return chatHistory;
    }
  }
}
