/*
 * Plain data for one chat message: its channel, ID, time, text and writer's profile.
 */
using System;

namespace drataVio.models.chat
{
  public sealed class Message
  {
    public types.Chat.Channel          chatType;
    public int                         messageID;
    public DateTime                    dt;
    public string                      message;
    public models.profiles.IProfile    writer;
  }
}
