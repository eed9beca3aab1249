/*
 * Tests of the game's device and service hooks, run by driving a player through scripted commands
 * and matching the text it prints, or by building single components and calling them directly.
 * Each scripted test starts a PlayerRun, runs a script whose commands are echoed as "> command"
 * lines, and reads the output between those echoes. Tests that call the same PlayerRun more than
 * once reuse its data folder, so prefs, logins and stored times carry over to the next run. Tests
 * that create components directly restore Console output and clear the static instance fields
 * afterwards.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Scripts;

/// <summary>Device and services (jobs 39-45): notifications, analytics, ads, installed apps, time, screenshot, importers.</summary>
public class ServiceTests
{
    /// <summary>
    /// Leaves a running match through the settings menu and confirms the quit, returning to the
    /// lobby.
    /// </summary>
    const string LeaveMatch = "tap SettingsButton\nwait 1\ntap LeaveButton\nwait 1\ntap QuitYesButton\nwait 5\n";

    /// <summary>
    /// Returns the output after the first "&gt; from" echo up to the next "&gt; to" echo; it throws
    /// if "from" was never echoed.
    /// </summary>
    static string Between(string output, string from, string to) { return output.Split("> " + from + "\n")[1].Split("> " + to + "\n")[0]; }

    /// <summary>
    /// Lists the VK package in the run's installed-apps file, so the game treats VK as installed
    /// and offers VK login.
    /// </summary>
    static PlayerRun WithVk()
    {
        var run = new PlayerRun();
        File.WriteAllText(Path.Combine(run.data, "installed-apps.txt"), "com.vkontakte.android\n");
        return run;
    }

    [Fact]
    public void NotificationsScheduledOnPauseCancelledOnResumeNoneWhenOff()
    {
        // A guest's first launch logs in from the lobby: the leaderboard's reset is timed all the same.
        string guest = new PlayerRun().Run(GuestLogin + "pause\nquit\n");
        // The guest's leaderboard reset must be timed between 0 and 7 days away.
        Assert.InRange(int.Parse(Regex.Match(guest, @"daysFromLeaderboard: (-?\d+)").Groups[1].Value), 0, 7);
        // Every notification scheduled after the pause must have a positive delay that lands,
        // counted from now, in one of the listed hours.
        foreach (Match m in Regex.Matches(guest.Split("> pause\n")[1], @"ScheduleNotification\(.*?, \d+, (-?\d+), "))
        {
            int delay = int.Parse(m.Groups[1].Value);
            Assert.True(delay > 0 && new[] { 11, 12, 13, 18, 19, 20, 21 }.Contains(DateTime.Now.AddSeconds(delay).Hour), m.Value);
        }

        PlayerRun run = WithVk();
        // A first run logs in through the account button only to learn the user name used in the
        // greeting.
        string name = Regex.Match(run.Run("wait 10\ntap AccountButton\nwait 10\nquit\n"), @"user name is (\S+)").Groups[1].Value;
        // The second run pauses and resumes once with notifications on, then turns them off in the
        // settings and pauses and resumes again.
        string output = run.Run("wait 10\npause\nresume\nwait 1\ntap SettingsButton\nwait 1\ntap NotificationsButton\nwait 1\npause\nresume\nquit\n");
        // Each entry holds what was printed between one pause and the resume that follows it.
        string[] pauses = output.Split("> pause\n").Skip(1).Select(p => p.Split("> resume\n")[0]).ToArray();
        Assert.Contains("Android: ScheduleNotification(👋" + name + ", we miss you! Come back for a game.🙂, 10, ", pauses[0]);
        Assert.Contains("Android: ScheduleNotification(🎟️Your free pass is waiting. Play for free!🎁, 15, ", pauses[0]);
        foreach (Match m in Regex.Matches(pauses[0], @"ScheduleNotification\(.*?, \d+, (\d+), "))
            Assert.Contains(DateTime.Now.AddSeconds(int.Parse(m.Groups[1].Value)).Hour, new[] { 11, 12, 13, 18, 19, 20, 21 });
        // Resuming must cancel every notification before the next command runs.
        Assert.Contains("Android: CancelNotifications(all)", Between(output, "resume", "wait 1"));
        // With notifications off, the pause still reaches the game but schedules nothing.
        Assert.Contains("OnApplicationPause", pauses[1]);
        Assert.DoesNotContain("ScheduleNotification", pauses[1]);
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void AnalyticsEventsReachTheAndroidSide()
    {
        PlayerRun run = WithVk();
        string output = run.Run("wait 10\ntap AccountButton\nwait 10\n" + BotMatchInRoom1 + LeaveMatch + "quit\n");
        // first_open is logged exactly once on a fresh data folder, and the last assertion shows
        // that a second run on that folder does not log it again.
        Assert.Single(Regex.Matches(output, @"Android: LogEventOnAppsFlyer\(first_open\)"));
        Assert.Contains("Android: LogEarnCurrency(coins, 500)", output);
        // The room 1 entry fee of 250 coins is logged as spent currency.
        Assert.Contains("Android: LogSpentCurrency(coins, enterRoom, 250)", output);
        Assert.Contains("Android: LogNormalEventEverywhere(Player_Entered_Room_1)", output);
        Assert.Contains("Android: LogEventOnAppsFlyer(games_played_1)", output);
        Assert.Contains("Android: LogNormalEventEverywhere(Player_Quit_Game)", output);
        Assert.DoesNotContain("Exception:", output);
        Assert.DoesNotContain("first_open", run.Run("wait 10\nquit\n"));
    }

    /// <summary>Offline, the next ad fails to load on the SDK's thread; it is asked for again until the device is back online.</summary>
    [Fact]
    public void InterstitialAfterMatchOpensTheNativeAdUntilItsCloseButton()
    {
        // The network goes off before the native ad is closed and back on only after the second
        // show, so the next ad must fail first and load later.
        string output = new PlayerRun().Run(GuestLogin + BotMatchInRoom1 + LeaveMatch + "show\nnet off\ntap CloseNativeButton\nwait 1\nshow\nwait 6\nnet on\nwait 4\nquit\n");
        string[] shows = Shows(output);
        // The failed load must appear before "net on" and the successful load after it.
        Assert.Contains("Native ad failed to load", output.Split("> net on\n")[0]);
        Assert.Contains("Native ad  LOADED", output.Split("> net on\n")[1]);
        Assert.Contains("Android: ShowInterstitial(game_over)", output);
        Assert.Contains("Android: LogNormalEventEverywhere(nt_game_over_imp)", output);
        // The first show, right after leaving the match, has the native ad's headline, body and
        // call-to-action texts on screen.
        Assert.Contains("NativeInterstitialController/NativeAd/TittleTextNative/Text: Ad headline", shows[0]);
        Assert.Contains("NativeInterstitialController/NativeAd/DescriptionTextNative/Text: Ad body", shows[0]);
        Assert.Contains("NativeInterstitialController/NativeAd/CtaNativeButton/Text: Ad call to action", shows[0]);
        Assert.Contains("zatvara native ad", output);
        Assert.DoesNotContain("NativeAd", shows[1]);
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void InterstitialSkippedWhenAdsAreRemovedOrWithin30SecondsOfTheLast()
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        // Both components are built by hand, without a player run, so that ShowInterstitial can be
        // called directly.
        var mixer = new GameObject("MixerController").AddComponent<MixerController>();
        var communication = new GameObject("Communication").AddComponent<Communication>();
        try
        {
            communication.generalSettings = ScriptableObject.CreateInstance<GeneralGameSettingsSO>();
            communication.generalSettings.enableInterstitialAds = true;
            Constants.adsAreRemoved = true;
            // With ads removed, this call must stop at the purchase check.
            communication.ShowInterstitial("game_over");
            Constants.adsAreRemoved = false;
            // Marks an ad as shown now; advancing the clock by 29.9 seconds keeps the next request
            // inside the 30-second window, so it must be time blocked.
            communication.InterstitialShown("game_over");
            Time.realtimeSinceStartup += 29.9f;
            communication.ShowInterstitial("game_over");
        }
        finally
        {
            // Restores the console and clears both static instances, so tests that run later do
            // not see these objects.
            Console.SetOut(console);
            UnityEngine.Object.DestroyImmediate(communication.gameObject);
            UnityEngine.Object.DestroyImmediate(mixer.gameObject);
            Communication.instance = null;
            MixerController.instance = null;
        }
        Assert.Contains("ads disabled with purchase", log.ToString());
        Assert.Contains("InterstitialIsTimeBlocked", log.ToString());
        Assert.DoesNotContain("Android: ShowInterstitial", log.ToString());
    }

    [Fact]
    public void VkButtonsOnlyWhenVkIsInstalled()
    {
        const string script = "wait 10\nshow\ntap GuestButton\nwait 10\ntap SettingsButton\nwait 1\ntap SocialTab\nwait 1\nshow\nquit\n";
        // Both runs use the same script; index 0 is the login dialog before the guest login, and
        // index 1 is the settings social tab.
        string[] withVk = Shows(WithVk().Run(script)), without = Shows(new PlayerRun().Run(script));
        Assert.Contains("LogInLoaderDialog/Holder/Content/AccountButton/Icon0/Label: Log in with VK", withVk[0]);
        Assert.Contains("SettingsDialog/Holder/Content/SocialSection/VKButton/Label: VK", withVk[1]);
        // Only the VK button is expected; no other social app's button may be listed.
        foreach (string app in new[] { "Instagram", "Twitter", "Telegram", "Viber", "Line" }) Assert.DoesNotContain(app + "Button", withVk[1]);
        // Without VK, the login dialog's third option is e-mail login, and the social tab is
        // missing.
        Assert.Contains("LogInLoaderDialog/Holder/Content/AccountButton/Icon2/Label: Log in with e-mail", without[0]);
        Assert.DoesNotContain("VK", without[0] + without[1]);
        Assert.DoesNotContain("SocialTab", without[1]);
    }

    [Fact]
    public void TimeInGameSurvivesANewRunAndInternetTimeFallsBackToPlayFab()
    {
        var run = new PlayerRun();
        string output = run.Run(GuestLogin + "quit\n");
        // The time in game that the first run saved to prefs.
        float first = (float)run.Prefs()["float"]["prefsKeyForTimeInGame"];
        Match shown = Regex.Match(run.Run(GuestLogin + "tap ProfileButton\nwait 1\nshow\nquit\n"), @"ProfilePageDialog/Holder/Content/TimeInGame: (\d+):(\d+)");
        // The second run's GuestLogin waits add 20 seconds, so the profile's minutes and seconds
        // must reach at least the saved time plus 20.
        Assert.True(first >= 10 && int.Parse(shown.Groups[1].Value) * 60 + int.Parse(shown.Groups[2].Value) >= first + 20, first + " then " + shown.Value);
        // The first run's output must show the internet time failing, the alternative method
        // failing too, and PlayFab's date being used last.
        Match time = Regex.Match(output, @"Issues in connection\nAlternativeDateTime method\n(.*\n)*?Issues in connection alternative\n(.*\n)*?PlayFabDateTime: (.*)\n");
        Assert.True(time.Success);
        DateTime fetched = DateTime.Parse(time.Groups[3].Value, CultureInfo.InvariantCulture);
        // The PlayFab date must be within 5 minutes of UTC plus eight hours.
        Assert.True(Math.Abs((fetched - DateTime.UtcNow.AddHours(8)).TotalMinutes) < 5);
    }

    [Fact]
    public void KeySSavesABlankScreenshotInTheDeviceFolder()
    {
        var run = new PlayerRun();
        string output = run.Run("wait 2\nkey S\nquit\n");
        // Exactly one Screen*.png is expected in the data folder's Screen directory.
        string shot = Assert.Single(Directory.GetFiles(Path.Combine(run.data, "Screen"), "Screen*.png"));
        // The file must start with the PNG signature bytes.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(shot).Take(4));
        Assert.Contains("/Screen/Screen", output);
    }

    [Fact]
    public void ImportersFillTheFakePeopleAndTheCountryNames()
    {
        string output = new PlayerRun().Run(GuestLogin + "tap ProfileButton\nwait 1\nshow\ntap CloseButton\nwait 1\n" + BotMatchInRoom1 + "show\nquit\n");
        // The second show is taken in the bot match, so the enemy's name there must come from the
        // fake people file.
        string enemy = Regex.Match(Shows(output)[1], @"Canvas/EnemyProfile/EnemyName: (.*)").Groups[1].Value;
        Assert.Contains(enemy, FakePeople());
        // The country code US must be turned into its full name in the log and on the profile
        // page.
        Assert.Contains("PlayFab Country Code: US\nPlayFab Country: United States", output);
        Assert.Contains("ProfilePageDialog/Holder/Content/Country: United States", Shows(output)[0]);
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void NearLevelUpNotificationUsesTheNextLevelsAmount()
    {
        var manager = new GameObject("NotificationManager").AddComponent<NotificationManager>();
        manager.userSettings = ScriptableObject.CreateInstance<UserSettingsSO>();
        manager.levelSettings = ScriptableObject.CreateInstance<LevelSettingsSO>();
        // Levels 0, 1 and 2 need 100, 150 and 200 XP; any level beyond the list uses 500.
        JsonUtility.FromJsonOverwrite("{\"levelConfig\":[{\"amountOfXPToLevelUp\":100},{\"amountOfXPToLevelUp\":150},{\"amountOfXPToLevelUp\":200}],\"defaultLevelConfig\":{\"amountOfXPToLevelUp\":500}}", manager.levelSettings);
        // CheckLevelProgress is private, so reflection calls it after the level and XP have been
        // set.
        MethodInfo nearLevelUp = typeof(NotificationManager).GetMethod("CheckLevelProgress", BindingFlags.Instance | BindingFlags.NonPublic);
        Func<int, int, bool> near = (level, xp) =>
        {
            manager.userSettings.SetPlayerLevel(level);
            manager.userSettings.SetPlayerXP(xp);
            return (bool)nearLevelUp.Invoke(manager, null);
        };
        // The threshold is 90% of the next level's amount: level 1 uses 200, so 179 is below 180
        // and 180 is enough.
        Assert.False(near(1, 179));
        Assert.True(near(1, 180));
        // Level 0 uses level 1's 150, and 90% of it is 135.
        Assert.True(near(0, 135));
        // Level 2 has no next entry in the list, so the default 500 applies and the threshold is
        // 450.
        Assert.False(near(2, 449));
        Assert.True(near(2, 450));
        UnityEngine.Object.DestroyImmediate(manager.gameObject);
        NotificationManager.instance = null;
    }
}
