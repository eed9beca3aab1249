// Stand-in for UNET's networked objects (UnityEngine.Networking): NetworkIdentity, NetworkBehaviour,
// [Command] and [ClientRpc]. A spawned object has a net id that names it on both peers; the call
// methods the weaver writes (CallCmdX / CallRpcX) go through SendCommand / SendRpc, which run the
// method of that name on the server's copy / on every client's copy of the object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ClientRpcAttribute : Attribute { }

    public sealed class NetworkIdentity : MonoBehaviour
    {
        internal static readonly Dictionary<uint, NetworkIdentity> spawned = new Dictionary<uint, NetworkIdentity>();

        public uint netId { get; internal set; }
        public bool isServer { get; internal set; }
        public bool isClient { get; internal set; }
        public bool isLocalPlayer { get; internal set; }
        /// <summary>On the server: the connection of the player that owns this object.</summary>
        public NetworkConnection connectionToClient { get; internal set; }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        NetworkIdentity identity { get { return GetComponent<NetworkIdentity>(); } }
        public bool isServer { get { return identity != null && identity.isServer; } }
        public bool isClient { get { return identity != null && identity.isClient; } }
        public bool isLocalPlayer { get { return identity != null && identity.isLocalPlayer; } }

        protected void SendCommand(string cmdName, params object[] args)
        {
            if (isServer)
            {
                EngineLoop.CallMessage(this, cmdName, args);
                return;
            }
            NetworkClient client = NetworkClient.current;
            if (client == null || !client.isConnected)
            {
                Debug.LogError("Send command attempted with no client running [client=" + client + "].");
                return;
            }
            client.connection.Send(Call("cmd", cmdName, args));
        }

        protected void SendRpc(string rpcName, params object[] args)
        {
            if (!isServer)
            {
                Debug.LogError("RPC Function " + rpcName + " called on client.");
                return;
            }
            JsonObject message = Call("rpc", rpcName, args);
            foreach (NetworkConnection conn in NetworkServer.connections)
                if (conn.ready) conn.Send(message);
            // The host's own client, like a remote one, runs it on a later frame, not inside the caller.
            if (isClient) EngineLoop.Post(() => { if (this) EngineLoop.CallMessage(this, rpcName, args); });
        }

        JsonObject Call(string kind, string method, object[] args)
        {
            return new JsonObject
            {
                ["t"] = kind,
                ["id"] = identity.netId,
                ["c"] = GetType().Name,
                ["m"] = method,
                ["a"] = new JsonArray(args.Select(a => JsonSerializer.SerializeToNode(a)).ToArray())
            };
        }

        /// <summary>Runs a received Cmd / Rpc on this peer's copy of the object it names.</summary>
        internal static void Receive(JsonObject message)
        {
            NetworkIdentity id;
            if (!NetworkIdentity.spawned.TryGetValue((uint)message["id"], out id) || !id) return;
            string name = (string)message["m"];
            Component target = id.GetComponent((string)message["c"]);
            MethodInfo method = target == null ? null : target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                Debug.LogError("Found no receiver for incoming " + name + " on " + id.name);
                return;
            }
            JsonArray values = message["a"].AsArray();
            object[] args = method.GetParameters().Select((p, i) => JsonSerializer.Deserialize(values[i], p.ParameterType)).ToArray();
            EngineLoop.CallMessage(target, name, args);
        }
    }
}
