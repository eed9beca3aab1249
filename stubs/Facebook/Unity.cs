// Stand-in for the Facebook SDK for Unity (Facebook.Unity): signs in as the device's Facebook
// account, kept in PLAYER_DATA/facebook-account.json (id, first_name, last_name: created once, or
// written beforehand; "token" once the game has logged in), and answers Graph calls about that
// account (its fields, a blank picture). Answers come on the next frame; while the device is
// offline they are errors.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// Every call queues its work on EngineLoop for the next frame and reads the account file again
    /// each time it needs it. HttpMethod has GET alone and API ignores the method it is given,
    /// unlike the real SDK, which also has POST and DELETE.
    /// </summary>
    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface IGraphResult : IResult
    {
        IDictionary<string, object> ResultDictionary { get; }
        Texture2D Texture { get; }
    }

    class Result : IGraphResult
    {
        public string Error { get; set; }
        /// <summary>
        /// Always false because no login dialog is shown, so the user can never cancel; in the real
        /// SDK, closing the dialog gives a cancelled result.
        /// </summary>
        public bool Cancelled { get { return false; } }
        public string RawResult { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public Texture2D Texture { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        internal AccessToken(string tokenString, string userId) { TokenString = tokenString; UserId = userId; }
    }

    public static class FB
    {
        const string AccountFile = "facebook-account.json";
        const string NetworkError = "Network error: the device is offline";

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>Starts the SDK; a token kept from an earlier login is taken up again.</summary>
        public static void Init(Action onInitComplete, Action<bool> onHideUnity, string authResponse)
        {
            EngineLoop.Post(() =>
            {
                IsInitialized = true;
                Dictionary<string, object> account = Account();
                if (account.ContainsKey("token")) AccessToken.CurrentAccessToken = new AccessToken((string)account["token"], Id(account));
                onInitComplete();
            });
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<IResult> callback)
        {
            bool online = Application.online;
            EngineLoop.Post(() =>
            {
                var result = new Result();
                if (!online) result.Error = NetworkError;
                else
                {
                    Dictionary<string, object> account = Account();
                    string id = Id(account);
                    account["token"] = id + ":" + Guid.NewGuid().ToString("N");
                    File.WriteAllText(Path.Combine(EngineLoop.DataFolder, AccountFile), Json.Serialize(account));
                    AccessToken.CurrentAccessToken = new AccessToken((string)account["token"], id);
                    // Every permission asked for is reported as granted, while the real SDK grants
                    // only what the user accepts in the dialog.
                    result.RawResult = Json.Serialize(new Dictionary<string, object>
                    {
                        { "user_id", id }, { "access_token", account["token"] }, { "granted_permissions", string.Join(",", permissions) }
                    });
                }
                callback(result);
            });
        }

        /// <summary>Graph GET of "/me" or "/{id}" (fields: id, name, first_name, last_name) and of their "/picture".</summary>
        public static void API(string query, HttpMethod method, Action<IGraphResult> callback)
        {
            bool online = Application.online;
            EngineLoop.Post(() => callback(Graph(query, online)));
        }

        static Result Graph(string query, bool online)
        {
            if (!online) return new Result { Error = NetworkError };
            if (!IsLoggedIn) return new Result { Error = "An active access token must be used to query information about the current user." };
            string[] parts = query.Split('?');
            string[] path = parts[0].Trim('/').Split('/');
            Dictionary<string, string> args = parts.Length < 2 ? new Dictionary<string, string>()
                : parts[1].Split('&').Select(a => a.Split('=')).ToDictionary(a => a[0], a => a.Length > 1 ? Uri.UnescapeDataString(a[1]) : "");
            Dictionary<string, object> account = Account();
            string id = Id(account);
            if ((path[0] != "me" && path[0] != id) || path.Length > 2 || (path.Length == 2 && path[1] != "picture"))
                return new Result { Error = "Unsupported get request: " + parts[0] };
            if (path.Length == 2)
                return new Result { Texture = new Texture2D(Size(args, "width"), Size(args, "height")) { name = "picture of " + id }, RawResult = "" };

            var known = new Dictionary<string, object>
            {
                { "id", id }, { "first_name", account["first_name"] }, { "last_name", account["last_name"] },
                { "name", account["first_name"] + " " + account["last_name"] }
            };
            var node = new Dictionary<string, object>();
            foreach (string field in (args.ContainsKey("fields") ? args["fields"] : "id,name").Split(','))
            {
                if (!known.ContainsKey(field)) return new Result { Error = "(#100) Tried accessing nonexisting field (" + field + ")" };
                node[field] = known[field];
            }
            return new Result { ResultDictionary = node, RawResult = Json.Serialize(node) };
        }

        static int Size(Dictionary<string, string> args, string name)
        {
            int size;
            return args.ContainsKey(name) && int.TryParse(args[name], out size) ? size : 50;
        }

        static string Id(Dictionary<string, object> account) { return Convert.ToString(account["id"]); }

        /// <summary>The device's Facebook account, created on first use.</summary>
        static Dictionary<string, object> Account()
        {
            string file = Path.Combine(EngineLoop.DataFolder, AccountFile);
            if (File.Exists(file)) return (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(file));
            string id = new System.Random().NextInt64(100000000000000, 999999999999999).ToString();
            var account = new Dictionary<string, object> { { "id", id }, { "first_name", "User" + id.Substring(id.Length - 4) }, { "last_name", "Facebook" } };
            File.WriteAllText(file, Json.Serialize(account));
            return account;
        }
    }
}
