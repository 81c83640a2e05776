// Replacement for BestHTTP's Socket.IO client (BestHTTP.SocketIO), handing the work on to the NuGet package SocketIOClient.
namespace BestHTTP.SocketIO
{
    public sealed class Packet
    {
        internal readonly string[] Args;

        internal Packet(string[] args)
        {
            Args = args;
        }

        // The payload without the event's name: the JSON of its arguments, comma-separated, inside [ ] unless removeArrayMarks.
        public string RemoveEventName(bool removeArrayMarks)
        {
            string args = string.Join(",", Args);
            return removeArrayMarks ? args : "[" + args + "]";
        }
    }
}
