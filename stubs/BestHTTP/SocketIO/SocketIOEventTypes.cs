// Replacement for BestHTTP's Socket.IO client (BestHTTP.SocketIO), handing the work on to the NuGet package SocketIOClient.
namespace BestHTTP.SocketIO
{
    public enum SocketIOEventTypes
    {
        Connect = 0,
        Disconnect = 1,
        Error = 4,
    }
}
