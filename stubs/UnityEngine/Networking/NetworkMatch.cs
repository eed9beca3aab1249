// Stand-in for UNET's matchmaker (UnityEngine.Networking.Match, .Types): the open matches of all
// player processes on this machine, kept in PLAYER_SERVER/matches.json and changed whole under a
// file lock. A match is named by its host device (PLAYER_DATA) and its name, so a repeated create
// of the same room by the same host is one match; it records the loopback port its host listens on.
// Answers come on the next frame, and not at all once the matchmaker is stopped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking.Types
{
    public enum NetworkID : ulong { }
    public enum NodeID : ushort { }
}

namespace UnityEngine.Networking.Match
{
    public class MatchInfo
    {
        public string address { get; internal set; }
        public int port { get; internal set; }
        public NetworkID networkId { get; internal set; }
        public NodeID nodeId { get; internal set; }
    }

    public class MatchInfoSnapshot
    {
        public NetworkID networkId { get; internal set; }
        public string name { get; internal set; }
        public int currentSize { get; internal set; }
    }

    public class NetworkMatch : MonoBehaviour
    {
        public delegate void BasicResponseDelegate(bool success, string extendedInfo);
        public delegate void DataResponseDelegate<T>(bool success, string extendedInfo, T responseData);

        /// <summary>
        /// Each of these calls ignores the password, client addresses, Elo score and request
        /// domain, and returns nothing. In UNET they are sent to the matchmaking service and a
        /// Coroutine is returned.
        /// </summary>
        public void CreateMatch(string matchName, uint matchSize, bool matchAdvertise, string matchPassword, string publicClientAddress, string privateClientAddress, int eloScoreForMatch, int requestDomain, DataResponseDelegate<MatchInfo> callback)
        {
            string host = EngineLoop.DataFolder;
            OpenMatches.Match match = OpenMatches.Change(table =>
            {
                OpenMatches.Match found = table.matches.FirstOrDefault(m => m.name == matchName && m.host == host);
                if (found == null)
                {
                    found = new OpenMatches.Match { id = table.next++, name = matchName, size = (int)matchSize, listed = matchAdvertise, host = host, members = 1 };
                    table.matches.Add(found);
                }
                return found;
            });
            Answer(() => callback(true, "", Info(match, 1)));
        }

        /// <summary>
        /// The private-match flag and the Elo target are ignored, so any listed match whose name
        /// contains the filter is returned.
        /// </summary>
        public void ListMatches(int startPageNumber, int resultPageSize, string matchNameFilter, bool filterOutPrivateMatchesFromResults, int eloScoreTarget, int requestDomain, DataResponseDelegate<List<MatchInfoSnapshot>> callback)
        {
            List<MatchInfoSnapshot> list = OpenMatches.Change(table => table.matches
                .Where(m => m.listed && m.port != 0 && m.name.Contains(matchNameFilter))
                .Skip(startPageNumber * resultPageSize).Take(resultPageSize)
                .Select(m => new MatchInfoSnapshot { networkId = (NetworkID)m.id, name = m.name, currentSize = m.members })
                .ToList());
            Answer(() => callback(true, "", list));
        }

        /// <summary>
        /// The password is never checked here, unlike UNET's matchmaker, which refuses a wrong one.
        /// </summary>
        public void JoinMatch(NetworkID netId, string matchPassword, string publicClientAddress, string privateClientAddress, int eloScoreForClient, int requestDomain, DataResponseDelegate<MatchInfo> callback)
        {
            string error = null;
            MatchInfo info = OpenMatches.Change(table =>
            {
                OpenMatches.Match match = table.matches.FirstOrDefault(m => m.id == (ulong)netId);
                if (match == null || match.port == 0) { error = "Match not found"; return null; }
                if (match.members >= match.size) { error = "Match is full"; return null; }
                match.members++;
                return Info(match, match.members);
            });
            Answer(() => callback(info != null, error ?? "", info));
        }

        public void SetMatchAttributes(NetworkID networkId, bool isListed, int requestDomain, BasicResponseDelegate callback)
        {
            bool found = OpenMatches.Change(table =>
            {
                OpenMatches.Match match = table.matches.FirstOrDefault(m => m.id == (ulong)networkId);
                if (match != null) match.listed = isListed;
                return match != null;
            });
            Answer(() => callback(found, found ? "" : "Match not found"));
        }

        public void DestroyMatch(NetworkID netId, int requestDomain, BasicResponseDelegate callback)
        {
            bool found = OpenMatches.Change(table => table.matches.RemoveAll(m => m.id == (ulong)netId) > 0);
            Answer(() => callback(found, found ? "" : "Match not found"));
        }

        /// <summary>
        /// dropNodeId is ignored: the match only loses one member, whichever node is named, and is
        /// removed when none is left.
        /// </summary>
        public void DropConnection(NetworkID netId, NodeID dropNodeId, int requestDomain, BasicResponseDelegate callback)
        {
            bool found = OpenMatches.Change(table =>
            {
                OpenMatches.Match match = table.matches.FirstOrDefault(m => m.id == (ulong)netId);
                if (match == null) return false;
                if (--match.members <= 0) table.matches.Remove(match);
                return true;
            });
            Answer(() => callback(found, found ? "" : "Match not found"));
        }

        static MatchInfo Info(OpenMatches.Match match, int node)
        {
            return new MatchInfo { address = "127.0.0.1", port = match.port, networkId = (NetworkID)match.id, nodeId = (NodeID)node };
        }

        void Answer(Action answer)
        {
            EngineLoop.Post(() => { if (this) answer(); });
        }
    }

    internal static class OpenMatches
    {
        internal class Match { public ulong id; public string name; public int size; public bool listed; public string host; public int port; public int members; }
        internal class Table { public ulong next = 1; public List<Match> matches = new List<Match>(); }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        internal static void SetPort(NetworkID id, int port)
        {
            Change(table =>
            {
                foreach (Match m in table.matches) if (m.id == (ulong)id) m.port = port;
                return true;
            });
        }

        /// <summary>Reads the list, changes it and writes it back, holding the lock file all along.</summary>
        internal static T Change<T>(Func<Table, T> change)
        {
            string folder = EngineLoop.ServerFolder;
            string path = Path.Combine(folder, "matches.json");
            using (FileStream held = Lock(Path.Combine(folder, "matches.lock")))
            {
                Table table = File.Exists(path) ? JsonSerializer.Deserialize<Table>(File.ReadAllText(path), options) : new Table();
                T result = change(table);
                File.WriteAllText(path, JsonSerializer.Serialize(table, options));
                return result;
            }
        }

        static FileStream Lock(string path)
        {
            while (true)
            {
                try { return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
                catch (IOException) { Thread.Sleep(10); }
            }
        }
    }
}
