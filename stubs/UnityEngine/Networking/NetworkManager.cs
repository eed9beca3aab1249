// Stand-in for UNET's NetworkManager and NetworkMigrationManager (UnityEngine.Networking). A host
// listens on a free loopback port (recorded in its match), a client connects to the match's
// address; each connection gets one copy of playerPrefab on both peers, flagged as UNET flags it
// (the host is server and local client; only a peer's own player is its local player). The
// virtual callbacks are called when their events happen; a lost link is seen by both sides.
using System.Linq;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using UnityEngine.Networking.Match;

namespace UnityEngine.Networking
{
    /// <summary>
    /// In UNET, a host started from a match carries its traffic through the matchmaking relay.
    /// Here, StartHost(MatchInfo) listens on a free loopback port and writes that port into the
    /// shared match list for clients to connect to.
    /// </summary>
    public class NetworkManager : MonoBehaviour
    {
        public GameObject playerPrefab;
        public string networkAddress = "localhost";
        public int networkPort = 7777;
        public NetworkMatch matchMaker;
        public MatchInfo matchInfo;
        public NetworkClient client;

        public void StartMatchMaker()
        {
            matchMaker = gameObject.AddComponent<NetworkMatch>();
        }

        public void StopMatchMaker()
        {
            if (matchMaker != null) Destroy(matchMaker);
            matchMaker = null;
        }

        public virtual void OnMatchCreate(bool success, string extendedInfo, MatchInfo matchInfo)
        {
            if (success) StartHost(matchInfo);
            else Debug.LogError("Create Failed:" + extendedInfo);
        }

        public virtual void OnMatchJoined(bool success, string extendedInfo, MatchInfo matchInfo)
        {
            if (success) StartClient(matchInfo);
            else Debug.LogError("Join Failed:" + extendedInfo);
        }

        public virtual void OnDestroyMatch(bool success, string extendedInfo) { }
        public virtual void OnDropConnection(bool success, string extendedInfo) { }

        // ---------------- starting and stopping ----------------
        public bool StartServer()
        {
            if (NetworkServer.active) return false;
            networkPort = NetworkServer.Listen(this, networkPort);
            return true;
        }

        public NetworkClient StartHost()
        {
            return Host(networkPort);
        }

        public NetworkClient StartHost(MatchInfo info)
        {
            if (NetworkServer.active) return client;
            matchInfo = info;
            NetworkClient host = Host(0);
            info.port = networkPort;
            OpenMatches.SetPort(info.networkId, networkPort);
            return host;
        }

        NetworkClient Host(int port)
        {
            if (NetworkServer.active) return client;
            networkPort = NetworkServer.Listen(this, port);
            var conn = new NetworkConnection { connectionId = 0 };
            NetworkServer.localConnection = conn;
            NetworkClient started = new NetworkClient { connection = conn };
            client = started;
            NetworkClient.current = started;
            OnStartClient(started);
            EngineLoop.Post(() =>
            {
                if (NetworkServer.localConnection != conn) return;
                started.isConnected = true;
                OnServerConnect(conn);
                OnClientConnect(conn);
            });
            return started;
        }

        public NetworkClient StartClient(MatchInfo info)
        {
            matchInfo = info;
            networkAddress = info.address;
            networkPort = info.port;
            return StartClient();
        }

        public NetworkClient StartClient()
        {
            var conn = new NetworkConnection { connectionId = 1, tcp = new TcpClient() };
            NetworkClient started = new NetworkClient { connection = conn };
            client = started;
            NetworkClient.current = started;
            OnStartClient(started);
            try
            {
                conn.tcp.Connect(networkAddress, networkPort);
            }
            catch (SocketException)
            {
                conn.Close();
                EngineLoop.Post(() => { if (client == started) OnClientDisconnect(conn); });
                return started;
            }
            EngineLoop.Post(() =>
            {
                if (conn.closed) return;
                started.isConnected = true;
                OnClientConnect(conn);
            });
            conn.Read(ClientReceived, () =>
            {
                started.isConnected = false;
                NetworkMigrationManager migration = GetComponent<NetworkMigrationManager>();
                if (migration != null) migration.LostHostOnClient(conn);
                OnClientDisconnect(conn);
            });
            return started;
        }

        public bool IsClientConnected()
        {
            return client != null && client.isConnected;
        }

        public void StopHost()
        {
            OnStopHost();
            NetworkMigrationManager migration = GetComponent<NetworkMigrationManager>();
            if (migration != null) migration.HostShutdown();
            NetworkServer.Stop();
            StopClient();
        }

        public void StopClient()
        {
            if (client != null)
            {
                OnStopClient();
                client.connection.Close();
                client.isConnected = false;
            }
            client = null;
            NetworkClient.current = null;
            if (!NetworkServer.active) DestroyPlayers(null);
        }

        void OnDestroy()
        {
            if (NetworkServer.manager == this) NetworkServer.Stop();
            if (client != null) client.connection.Close();
            if (NetworkClient.current == client) NetworkClient.current = null;
            NetworkIdentity.spawned.Clear();
        }

        // ---------------- players ----------------
        internal void ServerAccepted(NetworkConnection conn)
        {
            conn.Read(message =>
            {
                string kind = (string)message["t"];
                if (kind == "add") AddPlayer(conn);
                else if (kind == "cmd") NetworkBehaviour.Receive(message);
            }, () =>
            {
                NetworkServer.connections.Remove(conn);
                OnServerDisconnect(conn);
            });
            OnServerConnect(conn);
        }

        void ClientReceived(JsonObject message)
        {
            string kind = (string)message["t"];
            if (kind == "spawn") Spawn((uint)message["id"], (bool)message["local"]).isClient = true;
            else if (kind == "rpc") NetworkBehaviour.Receive(message);
        }

        /// <summary>On the server: spawns the player of a connection and tells every ready client.</summary>
        void AddPlayer(NetworkConnection conn)
        {
            NetworkIdentity player = Spawn(NetworkServer.nextNetId++, conn == NetworkServer.localConnection);
            player.isServer = true;
            player.isClient = NetworkServer.localConnection != null;
            player.connectionToClient = conn;
            conn.ready = true;
            foreach (NetworkConnection other in NetworkServer.connections)
            {
                if (other == conn)
                {
                    foreach (NetworkIdentity p in NetworkIdentity.spawned.Values)
                        conn.Send(new JsonObject { ["t"] = "spawn", ["id"] = p.netId, ["local"] = p.connectionToClient == conn });
                }
                else if (other.ready)
                    other.Send(new JsonObject { ["t"] = "spawn", ["id"] = player.netId, ["local"] = false });
            }
        }

        NetworkIdentity Spawn(uint netId, bool local)
        {
            GameObject go = Instantiate(playerPrefab);
            // A prefab without a NetworkIdentity gets one added here. UNET's NetworkManager
            // refuses such a player prefab with an error.
            NetworkIdentity identity = go.GetComponent<NetworkIdentity>() ?? go.AddComponent<NetworkIdentity>();
            identity.netId = netId;
            identity.isLocalPlayer = local;
            NetworkIdentity.spawned[netId] = identity;
            return identity;
        }

        static void DestroyPlayers(NetworkConnection owner)
        {
            foreach (NetworkIdentity p in NetworkIdentity.spawned.Values.Where(p => owner == null || p.connectionToClient == owner).ToList())
            {
                NetworkIdentity.spawned.Remove(p.netId);
                if (p) Destroy(p.gameObject);
            }
        }

        // ---------------- callbacks ----------------
        public virtual void OnStartClient(NetworkClient client) { }

        /// <summary>
        /// A player is always requested here, directly on the host and by an "add" message from a
        /// remote client. UNET's base method first marks the client ready, and adds a player only
        /// when autoCreatePlayer is set.
        /// </summary>
        public virtual void OnClientConnect(NetworkConnection conn)
        {
            if (conn == NetworkServer.localConnection) AddPlayer(conn);
            else conn.Send(new JsonObject { ["t"] = "add" });
        }

        public virtual void OnClientDisconnect(NetworkConnection conn)
        {
            StopClient();
        }

        public virtual void OnClientError(NetworkConnection conn, int errorCode) { }
        public virtual void OnClientNotReady(NetworkConnection conn) { }
        public virtual void OnStopClient() { }
        public virtual void OnServerConnect(NetworkConnection conn) { }

        public virtual void OnServerDisconnect(NetworkConnection conn)
        {
            DestroyPlayers(conn);
        }

        public virtual void OnServerError(NetworkConnection conn, int errorCode) { }
        public virtual void OnStopHost() { }
    }

    /// <summary>
    /// Only StayInOnlineScene exists here. UNET also offers SwitchToOfflineScene.
    /// </summary>
    public enum SceneChangeOption { StayInOnlineScene }

    public class NetworkMigrationManager : MonoBehaviour
    {
        internal void LostHostOnClient(NetworkConnection conn)
        {
            SceneChangeOption sceneChange;
            OnClientDisconnectedFromHost(conn, out sceneChange);
        }

        internal void HostShutdown()
        {
            OnServerHostShutdown();
        }

        protected virtual void OnClientDisconnectedFromHost(NetworkConnection conn, out SceneChangeOption sceneChange)
        {
            sceneChange = SceneChangeOption.StayInOnlineScene;
        }

        protected virtual void OnServerHostShutdown() { }
    }
}
