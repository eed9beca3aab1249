// Stand-in for the PlayFab SDK: settings, errors and the client and server API calls the game makes.
// The calls go to the title server stand-in (TitleServer.cs); answers come on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    /// <summary>
    /// The calls in this file never read these settings, so TitleId and DeveloperSecretKey may stay
    /// unset; the real SDK needs TitleId before any call and DeveloperSecretKey for the server API.
    /// Every call hands TitleServer.Call a function of the server state, along with a flag for
    /// whether it needs a login.
    /// </summary>
    public static class PlayFabSettings
    {
        public static string TitleId;
        public static string DeveloperSecretKey;
    }

    public enum PlayFabErrorCode
    {
        InvalidParams = 1000,
        AccountNotFound = 1001,
        AccountBanned = 1002,
        InvalidUsernameOrPassword = 1003,
        InvalidEmailAddress = 1005,
        EmailAddressNotAvailable = 1006,
        InvalidUsername = 1007,
        InvalidPassword = 1008,
        AccountAlreadyLinked = 1011,
        LinkedAccountAlreadyClaimed = 1012,
        DuplicateEmail = 1046,
        NotAuthenticated = 1074,
        ServiceUnavailable = 1123,
        InvalidEmailOrPassword = 1142
    }

    public class PlayFabError
    {
        public int HttpCode;
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public Dictionary<string, List<string>> ErrorDetails;

        public string GenerateErrorReport()
        {
            string report = ErrorMessage;
            if (ErrorDetails != null)
                foreach (var detail in ErrorDetails)
                    report += "\n" + detail.Key + ": " + string.Join(", ", detail.Value);
            return report;
        }
    }

    public static class PlayFabClientAPI
    {
        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            TitleServer.Call(false, s => TitleServer.Login(s, a => a.customId == request.CustomId, request.CreateAccount, a => a.customId = request.CustomId), resultCallback, errorCallback);
        }

        /// <summary>Links the custom id to the logged-in account: refused when the account has one already, or when another
        /// account holds the id.</summary>
        public static void LinkCustomID(LinkCustomIDRequest request, Action<LinkCustomIDResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            TitleServer.Call(true, s =>
            {
                Account me = TitleServer.Me(s);
                if (me.customId != null) throw new Fault(PlayFabErrorCode.AccountAlreadyLinked, "The account is already linked to a custom id");
                if (s.accounts.Any(a => a.customId == request.CustomId)) throw new Fault(PlayFabErrorCode.LinkedAccountAlreadyClaimed, "The custom id is linked to another account");
                me.customId = request.CustomId;
                return new LinkCustomIDResult();
            }, resultCallback, errorCallback);
        }

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            TitleServer.Call(false, s => TitleServer.Login(s, a => a.androidDeviceId == request.AndroidDeviceId, request.CreateAccount, a => a.androidDeviceId = request.AndroidDeviceId), resultCallback, errorCallback);
        }

        /// <summary>The access token names the Facebook account (the Facebook stand-in's token is "user id:session").</summary>
        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // Nothing checks the token with Facebook, as the real service does. The text before
            // the first colon, or the whole token when it has none, is taken as the Facebook id.
            string id = request.AccessToken.Split(':')[0];
            TitleServer.Call(false, s => TitleServer.Login(s, a => a.facebookId == id, request.CreateAccount, a => a.facebookId = id), resultCallback, errorCallback);
        }

        public static void LoginWithEmailAddress(LoginWithEmailAddressRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            TitleServer.Call(false, s =>
            {
                Account a = TitleServer.FindByEmail(s, request.Email);
                if (a == null) throw new Fault(PlayFabErrorCode.AccountNotFound, "User not found");
                if (a.password != request.Password) throw new Fault(PlayFabErrorCode.InvalidEmailOrPassword, "Invalid email address or password");
                return TitleServer.LogIn(a, false);
            }, resultCallback, errorCallback);
        }

        public static void RegisterPlayFabUser(RegisterPlayFabUserRequest request, Action<RegisterPlayFabUserResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            TitleServer.Call(false, s =>
            {
                string email = request.Email ?? "";
                string password = request.Password ?? "";
                if (!Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$")) throw new Fault(PlayFabErrorCode.InvalidEmailAddress, "Email address is not valid", "Email");
                if (password.Length < 6 || password.Length > 100) throw new Fault(PlayFabErrorCode.InvalidPassword, "Password must be between 6 and 100 characters", "Password");
                if (TitleServer.FindByEmail(s, email) != null) throw new Fault(PlayFabErrorCode.EmailAddressNotAvailable, "Email address not available", "Email");
                Account a = TitleServer.Create(s);
                a.email = email;
                a.password = password;
                return new RegisterPlayFabUserResult { PlayFabId = TitleServer.LogIn(a, true).PlayFabId };
            }, resultCallback, errorCallback);
        }

        public static void SendAccountRecoveryEmail(SendAccountRecoveryEmailRequest request, Action<SendAccountRecoveryEmailResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            TitleServer.Call(false, s =>
            {
                Account a = TitleServer.FindByEmail(s, request.Email);
                if (a == null) throw new Fault(PlayFabErrorCode.AccountNotFound, "User not found");
                // No e-mail goes out, unlike the real service; the address is only written to the
                // log.
                Debug.Log("PlayFab: recovery e-mail sent to " + a.email);
                return new SendAccountRecoveryEmailResult();
            }, resultCallback, errorCallback);
        }

        public static void GetPlayerProfile(GetPlayerProfileRequest request, Action<GetPlayerProfileResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            TitleServer.Call(true, s =>
            {
                Account a = request.PlayFabId == null ? TitleServer.Me(s) : TitleServer.Find(s, request.PlayFabId);
                return new GetPlayerProfileResult { PlayerProfile = TitleServer.Profile(a, request.ProfileConstraints) };
            }, resultCallback, errorCallback);
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            TitleServer.Call(true, s =>
            {
                TitleServer.Me(s).displayName = request.DisplayName;
                return new UpdateUserTitleDisplayNameResult();
            }, resultCallback, errorCallback);
        }

        public static void UpdateAvatarUrl(UpdateAvatarUrlRequest request, Action<EmptyResponse> resultCallback, Action<PlayFabError> errorCallback)
        {
            TitleServer.Call(true, s =>
            {
                TitleServer.Me(s).avatarUrl = request.ImageUrl;
                return new EmptyResponse();
            }, resultCallback, errorCallback);
        }

        public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            TitleServer.Call(true, s =>
            {
                Account a = TitleServer.Me(s);
                return new GetAccountInfoResult { AccountInfo = new UserAccountInfo { PlayFabId = a.playFabId, TitleInfo = new UserTitleInfo { DisplayName = a.displayName },
                    CustomIdInfo = a.customId == null ? null : new UserCustomIdInfo { CustomId = a.customId } } };
            }, resultCallback, errorCallback);
        }

        public static void GetFriendsList(GetFriendsListRequest request, Action<GetFriendsListResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // Always empty because no friends are kept here, while the real service lists the
            // player's friends, including Facebook ones when asked.
            TitleServer.Call(true, s => new GetFriendsListResult { Friends = new List<FriendInfo>() }, resultCallback, errorCallback);
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            TitleServer.Call(true, s =>
            {
                Account a = TitleServer.Me(s);
                foreach (var pair in request.Data) a.userData[pair.Key] = pair.Value;
                return new UpdateUserDataResult();
            }, resultCallback, errorCallback);
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            TitleServer.Call(true, s =>
            {
                Account a = request.PlayFabId == null ? TitleServer.Me(s) : TitleServer.Find(s, request.PlayFabId);
                return new GetUserDataResult
                {
                    Data = a.userData.Where(d => request.Keys == null || request.Keys.Contains(d.Key))
                        .ToDictionary(d => d.Key, d => new UserDataRecord { Value = d.Value })
                };
            }, resultCallback, errorCallback);
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            TitleServer.Call(true, s => new GetTitleDataResult { Data = new Dictionary<string, string>(s.titleData) }, resultCallback, errorCallback);
        }

        public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // The inventory is always empty because no items are kept; only the virtual currency
            // balances come from the account.
            TitleServer.Call(true, s => new GetUserInventoryResult
            {
                Inventory = new List<ItemInstance>(),
                VirtualCurrency = new Dictionary<string, int>(TitleServer.Me(s).currencies)
            }, resultCallback, errorCallback);
        }

        public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            TitleServer.Call(true, s => ChangeCurrency(TitleServer.Me(s), request.VirtualCurrency, request.Amount), resultCallback, errorCallback);
        }

        /// <summary>The balance may go below zero, as PlayFab lets it (the game clamps a negative balance it reads).</summary>
        public static void SubtractUserVirtualCurrency(SubtractUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            TitleServer.Call(true, s => ChangeCurrency(TitleServer.Me(s), request.VirtualCurrency, -request.Amount), resultCallback, errorCallback);
        }

        static ModifyUserVirtualCurrencyResult ChangeCurrency(Account a, string currency, int change)
        {
            int balance;
            a.currencies.TryGetValue(currency, out balance);
            a.currencies[currency] = balance + change;
            return new ModifyUserVirtualCurrencyResult { VirtualCurrency = currency, Balance = balance + change };
        }

        public static void GetPlayerStatistics(GetPlayerStatisticsRequest request, Action<GetPlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            TitleServer.Call(true, s =>
            {
                var statistics = new List<StatisticValue>();
                foreach (var stat in TitleServer.Me(s).statistics)
                {
                    int value;
                    if ((request.StatisticNames == null || request.StatisticNames.Contains(stat.Key)) && stat.Value.TryGetValue(TitleServer.Statistic(s, stat.Key).version, out value))
                        statistics.Add(new StatisticValue { StatisticName = stat.Key, Value = value });
                }
                return new GetPlayerStatisticsResult { Statistics = statistics };
            }, resultCallback, errorCallback);
        }

        /// <summary>Adds each value to the statistic's current version (Sum aggregation).</summary>
        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            TitleServer.Call(true, s =>
            {
                Account a = TitleServer.Me(s);
                foreach (StatisticUpdate update in request.Statistics)
                {
                    int version = TitleServer.Statistic(s, update.StatisticName).version;
                    Dictionary<int, int> versions;
                    if (!a.statistics.TryGetValue(update.StatisticName, out versions)) a.statistics[update.StatisticName] = versions = new Dictionary<int, int>();
                    int value;
                    versions.TryGetValue(version, out value);
                    // Values always add up, whatever aggregation the statistic has; the real
                    // service applies the method set for that statistic (Last, Min, Max or Sum).
                    versions[version] = value + update.Value;
                }
                return new UpdatePlayerStatisticsResult();
            }, resultCallback, errorCallback);
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            TitleServer.Call(true, s =>
            {
                StatisticDefinition stat;
                if (!s.statistics.TryGetValue(request.StatisticName, out stat)) return new GetLeaderboardResult { Leaderboard = new List<PlayerLeaderboardEntry>() };
                return new GetLeaderboardResult
                {
                    Leaderboard = TitleServer.Ranking(s, request.StatisticName, stat.version, request.ProfileConstraints, null).Take(request.MaxResultsCount ?? 10).ToList()
                };
            }, resultCallback, errorCallback);
        }

        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            TitleServer.Call(true, s =>
            {
                StatisticDefinition stat;
                if (!s.statistics.TryGetValue(request.StatisticName, out stat)) return new GetLeaderboardAroundPlayerResult { Leaderboard = new List<PlayerLeaderboardEntry>() };
                int version = request.Version ?? stat.version;
                string me = TitleServer.Me(s).playFabId;
                List<PlayerLeaderboardEntry> ranking = TitleServer.Ranking(s, request.StatisticName, version, request.ProfileConstraints, me);
                int count = request.MaxResultsCount ?? 10;
                int at = ranking.FindIndex(e => e.PlayFabId == me);
                int start = Math.Max(0, Math.Min(at - count / 2, ranking.Count - count));
                return new GetLeaderboardAroundPlayerResult
                {
                    Leaderboard = ranking.Skip(start).Take(count).ToList(),
                    NextReset = stat.nextReset,
                    Version = version
                };
            }, resultCallback, errorCallback);
        }

        /// <summary>Answers without a login: the game asks for the time (CustomTimeController) before anyone has logged in.</summary>
        public static void GetTime(GetTimeRequest request, Action<GetTimeResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // Gives this machine's UTC clock, whereas the real service gives its own server time.
            TitleServer.Call(false, s => new GetTimeResult { Time = DateTime.UtcNow }, resultCallback, errorCallback);
        }
    }

    public static class PlayFabServerAPI
    {
        public static void GetTitleData(ServerModels.GetTitleDataRequest request, Action<ServerModels.GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // No secret key is checked and no login is needed, whereas the real server API
            // requires DeveloperSecretKey.
            TitleServer.Call(false, s => new ServerModels.GetTitleDataResult { Data = new Dictionary<string, string>(s.titleData) }, resultCallback, errorCallback);
        }
    }
}
