/*
 * Plain data holders for messaging: a Post is one message with its writer and time, and a Thread
 * carries an ID, status, participants and a message with its ID and time.
 */
using System;
using drataVio.models.profiles;

namespace drataVio.models.messaging
{
    public sealed class Post
    {
        public int messageID;
        public DateTime dt;
        public string message;
        public IProfile writer;
    }

    public sealed class Thread
    {
        public int threadID;
        public DateTime dt;
        public int messageID;
        public string message;
        public string status;
        public IProfile[] participants;
    }
}
