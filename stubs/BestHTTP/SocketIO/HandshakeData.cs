// Replacement for BestHTTP's Socket.IO client (BestHTTP.SocketIO), handing the work on to the NuGet package SocketIOClient.
namespace BestHTTP.SocketIO
{
    public sealed class HandshakeData
    {
        readonly SocketManager _manager;

        internal HandshakeData(SocketManager manager)
        {
            _manager = manager;
        }

        public string Sid => _manager.Client.Id;
    }
}
