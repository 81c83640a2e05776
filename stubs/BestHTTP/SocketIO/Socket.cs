// Replacement for BestHTTP's Socket.IO client (BestHTTP.SocketIO), handing the work on to the NuGet package SocketIOClient.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using BestHTTP.SocketIO.Events;

namespace BestHTTP.SocketIO
{
    public sealed class Socket
    {
        readonly SocketManager _manager;
        readonly Dictionary<string, List<SocketIOCallback>> _callbacks = new Dictionary<string, List<SocketIOCallback>>();
        readonly List<(string name, object[] args)> _offline = new List<(string, object[])>();
        Task _sending = Task.CompletedTask;
        bool _online;

        internal Socket(SocketManager manager)
        {
            _manager = manager;
            var client = manager.Client;
            client.OnConnected += (s, e) =>
            {
                lock (_offline)
                {
                    _online = true;
                    foreach (var (name, args) in _offline)
                    {
                        Send(name, args);
                    }
                    _offline.Clear();
                }
                Received(SocketIOEventTypes.Connect);
            };
            client.OnDisconnected += (s, reason) =>
            {
                lock (_offline)
                {
                    _online = false;
                }
                Received(SocketIOEventTypes.Disconnect, JsonSerializer.Serialize(reason));
            };
            client.OnError += (s, error) => Received(SocketIOEventTypes.Error, JsonSerializer.Serialize(error));
            client.OnAny((eventName, response) =>
                Received(eventName, Enumerable.Range(0, response.Count).Select(i => response.GetValue(i).GetRawText()).ToArray()));
        }

        public bool AutoDecodePayload { get; set; } = true;

        public bool IsOpen => _manager.Client.Connected;

        public void On(SocketIOEventTypes type, SocketIOCallback callback)
        {
            On(type.ToString().ToLowerInvariant(), callback);
        }

        public void On(string eventName, SocketIOCallback callback)
        {
            if (!_callbacks.TryGetValue(eventName, out var list))
            {
                _callbacks[eventName] = list = new List<SocketIOCallback>();
            }
            list.Add(callback);
        }

        // Sent in order; while the connection is not open, kept and sent once it opens, as BestHTTP does.
        public Socket Emit(string eventName, params object[] args)
        {
            lock (_offline)
            {
                if (_online)
                {
                    Send(eventName, args);
                }
                else
                {
                    _offline.Add((eventName, args));
                }
            }
            return this;
        }

        void Send(string eventName, object[] args)
        {
            _sending = _sending.ContinueWith(t => _manager.Client.EmitAsync(eventName, args)).Unwrap().ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    Console.Error.WriteLine("SocketIO emit " + eventName + " failed: " + t.Exception.GetBaseException().Message);
                }
            });
        }

        void Received(SocketIOEventTypes type, params string[] args)
        {
            Received(type.ToString().ToLowerInvariant(), args);
        }

        void Received(string eventName, string[] args)
        {
            var packet = new Packet(args);
            SocketManager.Enqueue(() =>
            {
                if (!_callbacks.TryGetValue(eventName, out var list))
                {
                    return;
                }
                object[] decoded = AutoDecodePayload ? args.Select(MiniJSON.Json.Deserialize).ToArray() : null;
                foreach (var callback in list.ToArray())
                {
                    callback(this, packet, decoded);
                }
            });
        }
    }
}
