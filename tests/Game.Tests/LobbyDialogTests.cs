/*
 * Drives the lobby's dialogs through scripted taps and checks both the `show` dumps and the
 * Android calls the log prints. Several tests run the same PlayerRun twice, so the second launch
 * reads what the first one stored, such as the toggles and the chosen language. Returning seeds
 * the server account's user data first, so the game restores those stats at login. The rate test
 * plays bot matches through MatchPlayer to reach the third win.
 */
using System.IO;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;
using static MatchPlayer;
using static Scripts;

/// <summary>The lobby's settings, language, profile, rate, legal and quit dialogs (jobs 5-9).</summary>
public class LobbyDialogTests
{
    /// <summary>
    /// Prefix of every dialog path in the show dumps.
    /// </summary>
    const string Dialogs = "LobbyCanvas/Dialogs/";

    /// <summary>A returning guest whose PlayFab user data holds these stats, as another device left them.</summary>
    static PlayerRun Returning(string userData)
    {
        // GuestLoggedInOnce supplies an account on the server; the edit replaces its userData with
        // the parsed JSON, so malformed JSON throws here rather than in the game.
        PlayerRun run = PlayerRun.GuestLoggedInOnce();
        run.EditAccount(account => account["userData"] = JsonNode.Parse(userData));
        return run;
    }

    [Fact]
    public void SettingsTogglesAreKeptAndTheTabsSendTheirCalls()
    {
        var run = new PlayerRun();
        // The installed-apps list is written into the run's data folder before the first launch;
        // the VKButton tap later in the script must produce the FollowVK call.
        File.WriteAllText(Path.Combine(run.data, "installed-apps.txt"), "com.vkontakte.android\n");
        string output = run.Run(GuestLogin + "tap SettingsButton\nwait 1\ntap SoundButton\ntap MusicButton\ntap NotificationsButton\nshow\n" +
            "tap PrivacyButton\ntap RateUsButton\ntap MoreGamesButton\ntap SocialTab\ntap VKButton\ntap SupportTab\nshow\ntap ContactSupportButton\nquit\n");
        string[] shows = Shows(output);
        string settings = Dialogs + "SettingsDialog/Holder/Content/";
        // One tap on each toggle must leave all three reading Off in the first dump.
        foreach (string toggle in new[] { "Sound", "Music", "Notifications" }) Assert.Contains(settings + "SettingsSection/" + toggle + "Button/Off: Off", shows[0]);
        foreach (string call in new[] { "OpenPrivacy", "Rate", "MoreGames", "FollowVK" }) Assert.Contains("Android: MiscellaneousFunction(" + call + ")", output);
        Assert.Contains(settings + "SupportSection/Device: Stand-in Phone", shows[1]);
        Assert.Contains(settings + "SupportSection/OS: Android OS 10 / API-29", shows[1]);
        Assert.Contains(settings + "SupportSection/Version: 1.0", shows[1]);
        // The PlayerID shown on the support tab must appear as a quoted string in the server's
        // playfab.json, which ties the label to the account the server holds.
        string id = Regex.Match(shows[1], "SupportSection/PlayerID: (\\w+)").Groups[1].Value;
        Assert.Contains("\"" + id + "\"", File.ReadAllText(Path.Combine(run.server, "playfab.json")));
        Assert.Contains("MiscellaneousFunction(ContactSupport, Stand-in Phone", output);

        // A second launch of the same run: the toggles must still be off, and with notifications
        // off a pause and resume must schedule no notification.
        output = run.Run(GuestLogin + "tap SettingsButton\nwait 1\nshow\npause\nwait 1\nresume\nquit\n");
        foreach (string toggle in new[] { "Sound", "Music", "Notifications" }) Assert.Contains(settings + "SettingsSection/" + toggle + "Button/Off: Off", Shows(output)[0]);
        Assert.DoesNotContain("ScheduleNotification", output);
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void LanguageChoiceReachesLabelsRoomsAndCountriesAndIsKept()
    {
        var run = new PlayerRun();
        // A single run chooses Russian, checks the lobby and the profile, then switches to
        // Ukrainian; dumps 0 to 2 are taken after each of these steps.
        string output = run.Run(GuestLogin + "tap SettingsButton\nwait 1\ntap LanguageButton\nwait 1\nshow\ntap RussianButton\ntap CloseButton\nwait 1\ntap ProfileButton\nwait 1\nshow\n" +
            "tap SettingsButton\nwait 1\ntap LanguageButton\nwait 1\ntap UkrainianButton\nwait 1\nshow\nquit\n");
        string[] shows = Shows(output);
        string language = Dialogs + "LanguageDialog/Holder/Content/";
        Assert.Contains(language + "RussianButton/Frame/Label: Русский", shows[0]);
        Assert.Contains(language + "UkrainianButton/Frame/Label: Українська", shows[0]);
        Assert.Contains("LobbyCanvas/TopBar/SettingsButton/Label: Настройки", shows[1]);
        // In Russian the room shows a separate RussianTitle object and no Title line; in Ukrainian
        // the Title line itself carries the translation, as dump 2 checks.
        Assert.Contains("Rooms/Room0/RussianTitle: Зал новичков", shows[1]);
        Assert.DoesNotContain("Rooms/Room0/Title:", shows[1]);
        // Country names follow the language as well; the profile test below reads the same country
        // as United States in English.
        Assert.Contains(Dialogs + "ProfilePageDialog/Holder/Content/Country: США", shows[1]);
        Assert.Contains(language + "Title: Мова", shows[2]);
        Assert.Contains("Rooms/Room0/Title: Зал новачків", shows[2]);

        // The second launch dumps the login screen before tapping the guest button, so dump 0
        // shows that the Ukrainian chosen in the last run was kept across launches.
        output = run.Run("wait 10\nshow\ntap GuestButton\nwait 10\ntap SettingsButton\nwait 1\ntap LanguageButton\nwait 1\ntap EnglishButton\nwait 1\nshow\ntap RussianButton\nwait 1\nshow\nquit\n");
        shows = Shows(output);
        Assert.Contains("GuestButton/Label: Грати як гість", shows[0]);
        Assert.Contains("LobbyCanvas/TopBar/SettingsButton/Label: Settings", shows[1]);
        Assert.Contains("Rooms/Room0/Title: Beginners' Hall", shows[1]);
        // Back in Russian, the closed sign's board uses its own RussianLabel object, like the room
        // titles.
        Assert.Contains("Rooms/Room0/ClosedSign/Board/RussianLabel: Закрыто", shows[2]);
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void ProfileShowsTheStatsTheGameRestored()
    {
        // Worked example: 7 wins, 2 losses and 1 draw give a 70% win rate, and 3725 seconds is 1
        // hour, 2 minutes and 5 seconds. Every value is a JSON string, in the form the user data
        // stores.
        PlayerRun run = Returning("{\"playerLevel\":\"3\",\"playerXP\":\"120\",\"playerTotalWins\":\"7\",\"playerTotalLoses\":\"2\",\"playerTotalDraws\":\"1\"," +
            "\"playerBestWinStrike\":\"4\",\"playerTotalTimeInGame\":\"3725\",\"playerCoinsTotal\":\"5400\",\"playerDiamondsTotal\":\"12\"}");
        string output = run.Run(GuestLogin + "tap ProfileButton\nwait 1\nshow\nquit\n");
        string profile = Dialogs + "ProfilePageDialog/Holder/Content/";
        string show = Shows(output)[0];
        foreach (string line in new[] { "Level: 3", "Xp: 120/300", "Wins: 7", "WinRate: 70%", "BestWinStreak: 4", "CoinsCollected: 5400", "DiamondsCollected: 12", "Country: United States" })
            Assert.Contains(profile + line, show);
        // Matched by pattern because the seconds spent in this run add to the stored 3725 before
        // the dump is taken.
        Assert.Matches(profile + "TimeInGame: 01:0\\d:\\d\\d", show);
        Assert.Contains(profile + "PlayerName: User", show);
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void RateDialogAfterTheThirdWinLeadsToRatingOrFeedback()
    {
        foreach (bool likes in new[] { true, false })
        {
            // Each branch gets a fresh run starting at 2 wins, so the next Celebrate is the third
            // win.
            PlayerRun run = Returning("{\"playerTotalWins\":\"2\"}");
            var s = new Session(run, "3");
            using (s)
            {
                // PlayFromTheLobby plays up to four matches in room 1 with this session's seed 3
                // until one ends in Celebrate; the test requires that this is how the last match
                // ended.
                Assert.Equal("Celebrate", PlayFromTheLobby(s, end => end == "Celebrate"));
                Assert.Contains(Dialogs + "Rate1Dialog/Holder/Content/Title: Do you like the game?", s.Show());
                if (likes)
                {
                    s.Send("tap YesButton");
                    s.Send("wait 1");
                    Assert.Contains(Dialogs + "RateYesDialog/Holder/Content/Message: Rate us 5 stars on Google Play!", s.Show());
                    Assert.Contains("Android: MiscellaneousFunction(Rate)", s.Send("tap RateButton"));
                }
                else
                {
                    s.Send("tap NoButton");
                    s.Send("wait 1");
                    Assert.Contains(Dialogs + "RateNoDialog/Holder/Content/Message: Tell us what to improve.", s.Show());
                    // The typed feedback is checked three ways: the send log line, the dialog
                    // closing, and the text reaching the server's firebase.json.
                    s.Send("type FeedbackInput More rooms, please");
                    Assert.Contains("SendRateMessage: More rooms, please", s.Send("tap SendButton"));
                    s.Send("wait 1");
                    Assert.DoesNotContain("RateNoDialog", s.Show());
                    Assert.Contains("More rooms, please", File.ReadAllText(Path.Combine(run.server, "firebase.json")));
                }
            }
            // Checked after the session is disposed, so the whole log up to its end must be free
            // of exceptions.
            Assert.DoesNotContain(s.log, l => l.Contains("Exception:"));
        }
    }

    [Fact]
    public void LegalReturnsToSettingsAndEscapeOffersToQuit()
    {
        // The script ends with a show after the quit tap; that fourth dump must never print, which
        // the length check below relies on.
        string output = new PlayerRun().Run(GuestLogin + "tap SettingsButton\nwait 1\ntap SupportTab\ntap LegalButton\nwait 1\nshow\ntap PrivacyButton\ntap CloseButton\nwait 1\n" +
            "show\ntap CloseButton\nwait 1\nkey Escape\nwait 1\nshow\ntap QuitButton\nwait 5\nshow\n");
        string[] shows = Shows(output);
        Assert.Contains(Dialogs + "LegalAndSupportDialog/Holder/Content/PrivacyButton/Label: Privacy policy", shows[0]);
        Assert.Contains("Android: MiscellaneousFunction(OpenPrivacy)", output);
        Assert.Contains(Dialogs + "SettingsDialog/Holder/Content/Title: Settings", shows[1]);
        Assert.DoesNotContain("LegalAndSupportDialog", shows[1]);
        Assert.Contains(Dialogs + "QuitDialog/Holder/Content/Title: Do you want to quit?", shows[2]);
        // Application.Quit must be the last output, with nothing printed after it.
        Assert.EndsWith("Application.Quit", output.Trim());
        Assert.Equal(3, shows.Length);
    }
}
