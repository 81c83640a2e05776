/*
 * Stores up to 50 messages for one channel in the order added, dropping the oldest when full.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using drataVio.core;

namespace drataVio.models.chat
{
  class ChatHistory
  {
    public const int MAX_ENTRIES = 50;

    readonly Queue<Message> messages = new Queue<Message>(MAX_ENTRIES);

    public void AddMessage(Message msg)
    {
      messages.Enqueue(msg);

      // Adding the 51st message drops the first, keeping the count at 50.
      if (messages.Count > MAX_ENTRIES)
      {
        messages.Dequeue();
      }
    }

    public IEnumerable<Message> GetAllMessages()
    {
      return messages;
    }

    public IEnumerable<Message> GetLastMessages(int num)
    {
      return Extensions.TakeLast(messages, num);
    }

    public Message GetFirstMessageAfterDt(DateTime dt)
    {
      return messages.FirstOrDefault(x => x.dt > dt);
    }

    public int GetMaxMessageID()
    {
      // An empty history yields 0; IDs 4, 9 and 7 yield 9.
      return messages.Select(m => m.messageID).DefaultIfEmpty(0).Max();
    }
  }
}
