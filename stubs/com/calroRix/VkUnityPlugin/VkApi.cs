// Stand-in for the VK plugin (com.calroRix.VkUnityPlugin): logs in as the device's VK account, kept
// in PLAYER_DATA/vk-account.json (id, first_name, last_name: created once, or written beforehand;
// "token" once the game has logged in), answers users.get about that account, and downloads
// through the engine's internet stand-in (blank textures). Answers come on the next frame; while
// the device is offline login fails and requests answer with an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.calroRix.VkUnityPlugin.MiniJSON;
using UnityEngine;

namespace com.calroRix.VkUnityPlugin
{
    public class VKToken { public string user_id; }

    public class VKError { public string error_msg; }

    public class VKRequest
    {
        public string url;
        public Action<VKRequest> CallBackFunction;
        public string response;
        public VKError error;
    }

    public class VKUser
    {
        public long id;
        public string first_name, last_name, photo_50, photo_200_orig;

        public static VKUser Deserialize(object user)
        {
            var d = (Dictionary<string, object>)user;
            Func<string, string> text = key => d.ContainsKey(key) ? d[key] as string : null;
            return new VKUser
            {
                id = Convert.ToInt64(d["id"]), first_name = text("first_name"), last_name = text("last_name"),
                photo_50 = text("photo_50"), photo_200_orig = text("photo_200_orig")
            };
        }
    }

    public class DownloadRequest
    {
        public string url;
        public Action<DownloadRequest> onFinished;
        public object[] CustomData;
        public WWW DownloadResult;
    }

    public class Downloader
    {
        public void download(DownloadRequest request)
        {
            request.DownloadResult = new WWW(request.url);
            EngineLoop.Post(() => request.onFinished(request));
        }
    }

    public class VkApi
    {
        const string AccountFile = "vk-account.json";
        static VkApi instance;

        public static VkApi VkApiInstance { get { return instance ?? (instance = new VkApi()); } }
        public static VKToken CurrentToken { get; private set; }
        public static Downloader Downloader { get; } = new Downloader();

        public event Action LoggedIn;
        public bool IsUserLoggedIn { get { return CurrentToken != null; } }

        /// <summary>A token kept from an earlier login is taken up again.</summary>
        VkApi()
        {
            Dictionary<string, object> account = Account();
            if (account.ContainsKey("token")) CurrentToken = new VKToken { user_id = Convert.ToString(account["id"]) };
        }

        public void Login()
        {
            bool online = Application.online;
            EngineLoop.Post(() =>
            {
                if (!online)
                {
                    Console.Out.WriteLine("VK: login failed, the device is offline");
                    return;
                }
                Dictionary<string, object> account = Account();
                account["token"] = Guid.NewGuid().ToString("N");
                File.WriteAllText(Path.Combine(EngineLoop.DataFolder, AccountFile), Json.Serialize(account));
                CurrentToken = new VKToken { user_id = Convert.ToString(account["id"]) };
                if (LoggedIn != null) LoggedIn();
            });
        }

        public void Call(VKRequest request)
        {
            bool online = Application.online;
            EngineLoop.Post(() =>
            {
                Answer(request, online);
                request.CallBackFunction(request);
            });
        }

        /// <summary>users.get of the logged-in account: id, first_name, last_name and the photo_* fields asked for.</summary>
        static void Answer(VKRequest request, bool online)
        {
            if (!online) { request.error = new VKError { error_msg = "Network error: the device is offline" }; return; }
            if (CurrentToken == null) { request.error = new VKError { error_msg = "User authorization failed: no access_token passed." }; return; }
            string[] parts = request.url.Split('?');
            Dictionary<string, string> args = parts.Length < 2 ? new Dictionary<string, string>()
                : parts[1].Split('&').Select(a => a.Split('=')).ToDictionary(a => a[0], a => a.Length > 1 ? Uri.UnescapeDataString(a[1]) : "");
            Dictionary<string, object> account = Account();
            string id = Convert.ToString(account["id"]);
            // This stub answers only users.get, and only for the device's own account. The VK API
            // itself serves many other methods, and other users' ids.
            if (parts[0] != "users.get") { request.error = new VKError { error_msg = "Unknown method passed: " + parts[0] }; return; }
            if (args.ContainsKey("user_ids") && args["user_ids"] != id) { request.error = new VKError { error_msg = "Invalid user id" }; return; }

            var user = new Dictionary<string, object> { { "id", long.Parse(id) }, { "first_name", account["first_name"] }, { "last_name", account["last_name"] } };
            if (args.ContainsKey("fields"))
                foreach (string field in args["fields"].Split(',').Where(f => f.StartsWith("photo_")))
                    user[field] = "https://vk.com/images/" + id + "/" + field + ".jpg";
            request.response = Json.Serialize(new Dictionary<string, object> { { "response", new List<object> { user } } });
        }

        /// <summary>The device's VK account, created on first use.</summary>
        static Dictionary<string, object> Account()
        {
            string file = Path.Combine(EngineLoop.DataFolder, AccountFile);
            if (File.Exists(file)) return (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(file));
            long id = new System.Random().NextInt64(1, 1000000000);
            var account = new Dictionary<string, object> { { "id", id }, { "first_name", "User" + id % 10000 }, { "last_name", "VK" } };
            File.WriteAllText(file, Json.Serialize(account));
            return account;
        }
    }
}
