// Stand-in for UNET's transport (UnityEngine.Networking): NetworkServer, NetworkClient,
// NetworkConnection and the message types the game names. Peers are player processes on this
// machine joined by a TCP connection on the loopback address; each message is one JSON line. A
// reader thread per connection hands what it reads to the frame thread (EngineLoop.Post), so the
// game only ever runs on its frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace UnityEngine.Networking
{
    public class NetworkConnection
    {
        public int connectionId;
        internal TcpClient tcp;
        /// <summary>On the server: the client has asked for its player and gets every spawn.</summary>
        internal bool ready;
        internal bool closed;

        internal void Send(JsonObject message)
        {
            if (tcp == null || closed) return;
            try
            {
                byte[] line = Encoding.UTF8.GetBytes(message.ToJsonString() + "\n");
                tcp.GetStream().Write(line, 0, line.Length);
            }
            catch (Exception) { }
        }

        /// <summary>Reads messages on a thread; each one, and the loss of the link, is handled on the next frame.</summary>
        internal void Read(Action<JsonObject> received, Action lost)
        {
            var reader = new StreamReader(tcp.GetStream(), Encoding.UTF8);
            var thread = new Thread(() =>
            {
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        JsonObject message = JsonNode.Parse(line).AsObject();
                        EngineLoop.Post(() => { if (!closed) received(message); });
                    }
                }
                catch (Exception) { }
                EngineLoop.Post(() =>
                {
                    if (closed) return;
                    Close();
                    lost();
                });
            });
            thread.IsBackground = true;
            thread.Start();
            EngineLoop.Post(WatchOnline);
        }

        /// <summary>A device that goes offline drops the link: both readers end as on a lost one.</summary>
        void WatchOnline()
        {
            if (closed) return;
            if (Application.online) EngineLoop.Post(WatchOnline);
            else tcp.Close();
        }

        internal void Close()
        {
            closed = true;
            if (tcp != null) tcp.Close();
        }

        public override string ToString() { return "connectionId: " + connectionId; }
    }

    public class NetworkClient
    {
        /// <summary>The client of this process, while one runs.</summary>
        internal static NetworkClient current;

        public NetworkConnection connection;
        public bool isConnected;
    }

    public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

    public static class NetworkServer
    {
        public static bool active { get; private set; }
        internal static NetworkManager manager;
        /// <summary>The host's own client (connectionId 0); null on a server without one.</summary>
        internal static NetworkConnection localConnection;
        /// <summary>The remote clients.</summary>
        internal static readonly List<NetworkConnection> connections = new List<NetworkConnection>();
        internal static uint nextNetId = 1;
        static TcpListener listener;
        static int nextConnectionId = 1;

        public static void RegisterHandler(short msgType, NetworkMessageDelegate handler) { }

        /// <summary>Listens on the loopback address (port 0: a free one) and returns the port.</summary>
        internal static int Listen(NetworkManager owner, int port)
        {
            var server = new TcpListener(IPAddress.Loopback, port);
            server.Start();
            listener = server;
            manager = owner;
            active = true;
            var thread = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient tcp = server.AcceptTcpClient();
                        EngineLoop.Post(() =>
                        {
                            if (listener != server) { tcp.Close(); return; }
                            var conn = new NetworkConnection { connectionId = nextConnectionId++, tcp = tcp };
                            connections.Add(conn);
                            manager.ServerAccepted(conn);
                        });
                    }
                }
                catch (Exception) { }
            });
            thread.IsBackground = true;
            thread.Start();
            return ((IPEndPoint)server.LocalEndpoint).Port;
        }

        internal static void Stop()
        {
            if (listener != null) listener.Stop();
            listener = null;
            manager = null;
            localConnection = null;
            active = false;
            foreach (NetworkConnection conn in connections) conn.Close();
            connections.Clear();
        }
    }

    public class MessageBase { }

    // The stand-in's server sends no messages (no error ever reaches a registered handler), so none is made.
    public class NetworkMessage
    {
        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new() { return null; }
    }

    public class MsgType
    {
        public const short Error = 34;
    }

    public enum NetworkError { }

    // A class here, so that `using UnityEngine.Networking;` lets the game write NetworkSystem.ErrorMessage.
    public static class NetworkSystem
    {
        public class ErrorMessage : MessageBase
        {
            public int errorCode;
        }
    }
}
