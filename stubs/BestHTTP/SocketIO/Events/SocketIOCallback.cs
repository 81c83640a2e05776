// Replacement for BestHTTP's Socket.IO client (BestHTTP.SocketIO), handing the work on to the NuGet package SocketIOClient.
namespace BestHTTP.SocketIO.Events
{
    public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
}
