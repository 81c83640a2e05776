// Replacement for BestHTTP's Socket.IO client (BestHTTP.SocketIO), handing the work on to the NuGet package SocketIOClient.
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using BestHTTP.SocketIO.Transports;
using SocketIOClient;
using SocketIOClient.Transport;

namespace BestHTTP.SocketIO
{
    public sealed class SocketManager
    {
        static readonly ConcurrentQueue<Action> Queued = new ConcurrentQueue<Action>();

        internal readonly SocketIOClient.SocketIO Client;
        Task _connecting = Task.CompletedTask;

        public Socket Socket { get; }
        public HandshakeData Handshake { get; }

        public SocketManager(Uri uri, SocketOptions options)
        {
            Client = new SocketIOClient.SocketIO(new Uri(uri.GetLeftPart(UriPartial.Authority)), new SocketIOOptions
            {
                EIO = 4,
                Path = uri.AbsolutePath.TrimEnd('/'),
                Transport = options.ConnectWith == TransportTypes.WebSocket ? TransportProtocol.WebSocket : TransportProtocol.Polling,
            });
            Handshake = new HandshakeData(this);
            Socket = new Socket(this);
            Open();
        }

        public void Open()
        {
            if (!Client.Connected && _connecting.IsCompleted)
            {
                _connecting = Client.ConnectAsync();
            }
        }

        internal static void Enqueue(Action callback)
        {
            Queued.Enqueue(callback);
        }

        // Runs, on the calling (main) thread, the callbacks of everything received since the last call: the frame loop calls it each frame.
        public static void DispatchQueued()
        {
            while (Queued.TryDequeue(out var callback))
            {
                try
                {
                    callback();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("SocketIO callback failed: " + e);
                }
            }
        }
    }
}
