// Replacement for BestHTTP's Socket.IO client (BestHTTP.SocketIO), handing the work on to the NuGet package SocketIOClient.
using BestHTTP.SocketIO.Transports;

namespace BestHTTP.SocketIO
{
    public sealed class SocketOptions
    {
        public TransportTypes ConnectWith { get; set; }
    }
}
