// Stand-in for PlayFab's title server: accounts, profiles, user data, virtual currency, statistics
// with weekly versions and title data, kept in playfab.json in the server folder (PLAYER_SERVER),
// which every player process on the machine shares. Each request reads and writes the file whole
// under a file lock, on the frame after the call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using UnityEngine;

namespace PlayFab
{
    internal class TitleState
    {
        public Dictionary<string, string> titleData = new Dictionary<string, string>();
        public Dictionary<string, StatisticDefinition> statistics = new Dictionary<string, StatisticDefinition>();
        public List<Account> accounts = new List<Account>();
    }

    internal class StatisticDefinition
    {
        public int version;
        public DateTime nextReset;
    }

    internal class Account
    {
        public string playFabId;
        public string customId;
        public string androidDeviceId;
        public string facebookId;
        public string email;
        public string password;
        public string displayName;
        public string avatarUrl;
        public string countryCode;
        public DateTime? lastLogin;
        public Dictionary<string, string> userData = new Dictionary<string, string>();
        public Dictionary<string, int> currencies = new Dictionary<string, int>();
        /// <summary>Statistic name → version → value.</summary>
        public Dictionary<string, Dictionary<int, int>> statistics = new Dictionary<string, Dictionary<int, int>>();
    }

    internal class Fault : Exception
    {
        public readonly PlayFabError error;
        public Fault(PlayFabErrorCode code, string message, string field = null) : base(message)
        {
            error = new PlayFabError { Error = code, ErrorMessage = message, HttpCode = code == PlayFabErrorCode.NotAuthenticated ? 401 : 400 };
            if (field != null) error.ErrorDetails = new Dictionary<string, List<string>> { { field, new List<string> { message } } };
        }
    }

    internal static class TitleServer
    {
        /// <summary>The PlayFabId logged in on this device, or null.</summary>
        static string player;

        static readonly JsonSerializerOptions json = new JsonSerializerOptions
        {
            IncludeFields = true,
            WriteIndented = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
        };

        static string FilePath { get { return Path.Combine(EngineLoop.ServerFolder, "playfab.json"); } }

        /// <summary>Sends a request: on the next frame it runs on the server and its answer goes to a callback.</summary>
        public static void Call<T>(bool needsLogin, Func<TitleState, T> work, Action<T> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!Application.online)
            {
                var offline = new PlayFabError { Error = PlayFabErrorCode.ServiceUnavailable, HttpCode = 503, ErrorMessage = "Could not connect to the PlayFab server" };
                EngineLoop.Post(() => errorCallback?.Invoke(offline));
                return;
            }
            EngineLoop.Post(() =>
            {
                T result;
                try
                {
                    if (needsLogin && player == null) throw new Fault(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
                    result = Run(work);
                }
                catch (Fault f)
                {
                    errorCallback?.Invoke(f.error);
                    return;
                }
                resultCallback?.Invoke(result);
            });
        }

        static T Run<T>(Func<TitleState, T> work)
        {
            FileStream file;
            while (true)
            {
                try { file = new FileStream(FilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); break; }
                catch (IOException) { Thread.Sleep(5); }
            }
            using (file)
            {
                TitleState state = file.Length == 0 ? new TitleState() : JsonSerializer.Deserialize<TitleState>(file, json);
                NewWeek(state);
                T result = work(state);
                file.SetLength(0);
                JsonSerializer.Serialize(file, state, json);
                return result;
            }
        }

        static void NewWeek(TitleState state)
        {
            // Versions only advance when a request opens the file. A statistic that goes three
            // weeks without any request moves up three versions at once, because each pass of the
            // loop adds 7 days.
            foreach (StatisticDefinition s in state.statistics.Values)
                while (DateTime.UtcNow >= s.nextReset)
                {
                    s.version++;
                    s.nextReset = s.nextReset.AddDays(7);
                }
        }

        public static StatisticDefinition Statistic(TitleState state, string name)
        {
            StatisticDefinition s;
            if (!state.statistics.TryGetValue(name, out s))
            {
                DateTime today = DateTime.UtcNow.Date;
                int days = ((int)DayOfWeek.Monday - (int)today.DayOfWeek + 7) % 7;
                // Every statistic made here gets a weekly reset at the next Monday 00:00 UTC. On a
                // Monday, days is 0, so the first reset is 7 days later rather than today. On
                // PlayFab, a statistic created implicitly never resets unless a reset interval is
                // configured for it.
                s = new StatisticDefinition { version = 0, nextReset = DateTime.SpecifyKind(today.AddDays(days == 0 ? 7 : days), DateTimeKind.Utc) };
                state.statistics[name] = s;
            }
            return s;
        }

        public static Account Me(TitleState state)
        {
            return Find(state, player);
        }

        public static Account Find(TitleState state, string playFabId)
        {
            Account a = state.accounts.FirstOrDefault(x => x.playFabId == playFabId);
            if (a == null) throw new Fault(PlayFabErrorCode.AccountNotFound, "User not found");
            return a;
        }

        public static Account FindByEmail(TitleState state, string email)
        {
            return state.accounts.FirstOrDefault(x => x.email != null && string.Equals(x.email, email, StringComparison.OrdinalIgnoreCase));
        }

        public static Account Create(TitleState state)
        {
            var a = new Account { playFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant(), countryCode = DeviceCountry() };
            // New accounts always start with fixed balances of 1000 CO and 5 DI. On PlayFab, a new
            // player's starting virtual currency comes from the title's currency settings instead.
            a.currencies["CO"] = 1000;
            a.currencies["DI"] = 5;
            state.accounts.Add(a);
            return a;
        }

        /// <summary>The country PlayFab places the device in: the device's region.</summary>
        static string DeviceCountry()
        {
            string region = RegionInfo.CurrentRegion.TwoLetterISORegionName;
            // When .NET's current culture is the invariant one, RegionInfo.CurrentRegion reports
            // IV, which is not a country. US is used in its place, so a profile's location always
            // holds a real country code.
            return region == "IV" ? "US" : region;
        }

        /// <summary>Logs in to the matching account, creating it when asked.</summary>
        public static ClientModels.LoginResult Login(TitleState state, Func<Account, bool> match, bool? createAccount, Action<Account> setUp)
        {
            Account a = state.accounts.FirstOrDefault(match);
            bool created = false;
            if (a == null)
            {
                if (createAccount != true) throw new Fault(PlayFabErrorCode.AccountNotFound, "User not found");
                a = Create(state);
                setUp(a);
                created = true;
            }
            return LogIn(a, created);
        }

        public static ClientModels.LoginResult LogIn(Account a, bool created)
        {
            var result = new ClientModels.LoginResult { PlayFabId = a.playFabId, NewlyCreated = created, LastLoginTime = a.lastLogin };
            a.lastLogin = DateTime.UtcNow;
            player = a.playFabId;
            return result;
        }

        public static ClientModels.PlayerProfileModel Profile(Account a, ClientModels.PlayerProfileViewConstraints show)
        {
            var p = new ClientModels.PlayerProfileModel();
            if (show == null) return p;
            if (show.ShowDisplayName) p.DisplayName = a.displayName;
            if (show.ShowAvatarUrl) p.AvatarUrl = a.avatarUrl;
            if (show.ShowLocations) p.Locations = new List<ClientModels.LocationModel> { new ClientModels.LocationModel { CountryCode = a.countryCode } };
            return p;
        }

        /// <summary>The entries of one version of a statistic, highest value first, Position from 0; a player
        /// given in listed who has no value for that version comes last with 0.</summary>
        public static List<ClientModels.PlayerLeaderboardEntry> Ranking(TitleState state, string name, int version, ClientModels.PlayerProfileViewConstraints show, string listed)
        {
            var rows = new List<KeyValuePair<Account, int>>();
            foreach (Account a in state.accounts)
            {
                Dictionary<int, int> versions;
                int value;
                if (a.statistics.TryGetValue(name, out versions) && versions.TryGetValue(version, out value)) rows.Add(new KeyValuePair<Account, int>(a, value));
            }
            rows = rows.OrderByDescending(r => r.Value).ToList();
            if (listed != null && !rows.Any(r => r.Key.playFabId == listed)) rows.Add(new KeyValuePair<Account, int>(Find(state, listed), 0));
            return rows.Select((r, i) => new ClientModels.PlayerLeaderboardEntry
            {
                PlayFabId = r.Key.playFabId,
                DisplayName = r.Key.displayName,
                Position = i,
                StatValue = r.Value,
                Profile = Profile(r.Key, show)
            }).ToList();
        }
    }
}
