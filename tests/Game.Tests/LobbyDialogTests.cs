using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The lobby's settings, language, profile, rate, legal and quit dialogs (jobs 5-9).</summary>
public class LobbyDialogTests
{
    const string GuestLogin = "wait 10\ntap GuestButton\nwait 10\n";
    const string Dialogs = "LobbyCanvas/Dialogs/";

    static string[] Shows(string output)
    {
        return output.Split("> show\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();
    }

    /// <summary>A returning guest whose PlayFab user data holds these stats, as another device left them.</summary>
    static PlayerRun Returning(string userData)
    {
        var run = new PlayerRun();
        run.Run(GuestLogin + "quit\n");
        string file = Path.Combine(run.server, "playfab.json");
        JsonNode server = JsonNode.Parse(File.ReadAllText(file));
        server["accounts"][0]["userData"] = JsonNode.Parse(userData);
        File.WriteAllText(file, server.ToJsonString());
        return run;
    }

    [Fact]
    public void SettingsTogglesAreKeptAndTheTabsSendTheirCalls()
    {
        var run = new PlayerRun();
        File.WriteAllText(Path.Combine(run.data, "installed-apps.txt"), "com.vkontakte.android\n");
        string output = run.Run(GuestLogin + "tap SettingsButton\nwait 1\ntap SoundButton\ntap MusicButton\ntap NotificationsButton\nshow\n" +
            "tap PrivacyButton\ntap RateUsButton\ntap MoreGamesButton\ntap SocialTab\ntap VKButton\ntap SupportTab\nshow\ntap ContactSupportButton\nquit\n");
        string[] shows = Shows(output);
        string settings = Dialogs + "SettingsDialog/Holder/Content/";
        foreach (string toggle in new[] { "Sound", "Music", "Notifications" }) Assert.Contains(settings + "SettingsSection/" + toggle + "Button/Off: Off", shows[0]);
        foreach (string call in new[] { "OpenPrivacy", "Rate", "MoreGames", "FollowVK" }) Assert.Contains("Android: MiscellaneousFunction(" + call + ")", output);
        Assert.Contains(settings + "SupportSection/Device: Stand-in Phone", shows[1]);
        Assert.Contains(settings + "SupportSection/OS: Android OS 10 / API-29", shows[1]);
        Assert.Contains(settings + "SupportSection/Version: 1.0", shows[1]);
        string id = Regex.Match(shows[1], "SupportSection/PlayerID: (\\w+)").Groups[1].Value;
        Assert.Contains("\"" + id + "\"", File.ReadAllText(Path.Combine(run.server, "playfab.json")));
        Assert.Contains("MiscellaneousFunction(ContactSupport, Stand-in Phone", output);

        output = run.Run(GuestLogin + "tap SettingsButton\nwait 1\nshow\npause\nwait 1\nresume\nquit\n");
        foreach (string toggle in new[] { "Sound", "Music", "Notifications" }) Assert.Contains(settings + "SettingsSection/" + toggle + "Button/Off: Off", Shows(output)[0]);
        Assert.DoesNotContain("ScheduleNotification", output);
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void LanguageChoiceReachesLabelsRoomsAndCountriesAndIsKept()
    {
        var run = new PlayerRun();
        string output = run.Run(GuestLogin + "tap SettingsButton\nwait 1\ntap LanguageButton\nwait 1\nshow\ntap RussianButton\ntap CloseButton\nwait 1\ntap ProfileButton\nwait 1\nshow\n" +
            "tap SettingsButton\nwait 1\ntap LanguageButton\nwait 1\ntap UkrainianButton\nwait 1\nshow\nquit\n");
        string[] shows = Shows(output);
        string language = Dialogs + "LanguageDialog/Holder/Content/";
        Assert.Contains(language + "RussianButton/Frame/Label: Русский", shows[0]);
        Assert.Contains(language + "UkrainianButton/Frame/Label: Українська", shows[0]);
        Assert.Contains("LobbyCanvas/TopBar/SettingsButton/Label: Настройки", shows[1]);
        Assert.Contains("Rooms/Room0/Title: Зал новичков", shows[1]);
        Assert.Contains(Dialogs + "ProfilePageDialog/Holder/Content/Country: США", shows[1]);
        Assert.Contains(language + "Title: Мова", shows[2]);
        Assert.Contains("Rooms/Room0/Title: Зал новачків", shows[2]);

        output = run.Run("wait 10\nshow\ntap GuestButton\nwait 10\ntap SettingsButton\nwait 1\ntap LanguageButton\nwait 1\ntap EnglishButton\nwait 1\nshow\nquit\n");
        shows = Shows(output);
        Assert.Contains("GuestButton/Label: Грати як гість", shows[0]);
        Assert.Contains("LobbyCanvas/TopBar/SettingsButton/Label: Settings", shows[1]);
        Assert.Contains("Rooms/Room0/Title: Beginners' Hall", shows[1]);
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void ProfileShowsTheStatsTheGameRestored()
    {
        PlayerRun run = Returning("{\"playerLevel\":\"3\",\"playerXP\":\"120\",\"playerTotalWins\":\"7\",\"playerTotalLoses\":\"2\",\"playerTotalDraws\":\"1\"," +
            "\"playerBestWinStrike\":\"4\",\"playerTotalTimeInGame\":\"3725\",\"playerCoinsTotal\":\"5400\",\"playerDiamondsTotal\":\"12\"}");
        string output = run.Run(GuestLogin + "tap ProfileButton\nwait 1\nshow\nquit\n");
        string profile = Dialogs + "ProfilePageDialog/Holder/Content/";
        string show = Shows(output)[0];
        foreach (string line in new[] { "Level: 3", "Xp: 120/300", "Wins: 7", "WinRate: 70%", "BestWinStreak: 4", "CoinsCollected: 5400", "DiamondsCollected: 12", "Country: United States" })
            Assert.Contains(profile + line, show);
        Assert.Matches(profile + "TimeInGame: 01:0\\d:\\d\\d", show);
        Assert.Contains(profile + "PlayerName: User", show);
        Assert.DoesNotContain("Exception:", output);
    }

    /// <summary>The player run command by command; each answer is what the program printed for it.</summary>
    sealed class Session : System.IDisposable
    {
        readonly Process process;
        public readonly List<string> log = new List<string>();
        int sync;

        public Session(PlayerRun run, string seed) { process = run.Start(0, seed); }

        public List<string> Send(string command)
        {
            process.StandardInput.Write(command + "\n#sync" + ++sync + "\n");
            process.StandardInput.Flush();
            var lines = new List<string>();
            for (string line; (line = process.StandardOutput.ReadLine()) != null && line != "> #sync" + sync;) lines.Add(line);
            log.AddRange(lines);
            return lines;
        }

        public string Show() { return string.Join("\n", Send("show")); }

        public void Dispose()
        {
            process.StandardInput.Write("quit\n");
            process.StandardInput.Close();
            log.AddRange(process.StandardOutput.ReadToEnd().Split('\n'));
            process.WaitForExit(30000);
            process.Dispose();
        }
    }

    static readonly string[] faces = { "Jack", "Queen", "King", "Ace" };
    static int Value(string card) { string v = card.Split(' ')[0]; int i = System.Array.IndexOf(faces, v); return i >= 0 ? 11 + i : int.Parse(v); }
    static string Suit(string card) { return card.Substring(card.LastIndexOf(' ') + 1); }

    /// <summary>Plays bot matches in room 1 from the lobby until one is won (leads its lowest card, beats with the
    /// lowest card that can or takes, passes, gives when the bot took) and goes back to the lobby.</summary>
    static void WinABotMatch(Session s)
    {
        for (int match = 0; match < 4; match++)
        {
            int mark = s.log.Count;
            foreach (string command in new[] { "tap RoomButton1", "wait 1", "tap PlayButton", "wait 25" }) s.Send(command);
            string end = null;
            for (int step = 0; step < 400 && end == null; step++)
            {
                List<string> since = s.log.Skip(mark).ToList();
                end = since.FirstOrDefault(l => l == "Celebrate" || l == "Moan" || l == "Draw??" || l.Contains("izgubio si"));
                if (end != null || since.LastOrDefault(l => l == "PlayerStartedTurn" || l == "EnemyStartedTurn") != "PlayerStartedTurn") { s.Send("wait 0.5"); continue; }
                List<string> show = s.Send("show");
                List<string> hand = show.Select(l => Regex.Match(l, "^  Table/HandHolderPlayer/CardInstance(.+)/Face").Groups[1].Value).Where(c => c != "").ToList();
                var slots = show.Select(l => Regex.Match(l, "^  Table/TalonCollider/Talon/(Slot\\d+)/CardInstance(.+)/Face")).Where(m => m.Success)
                    .GroupBy(m => m.Groups[1].Value, m => m.Groups[2].Value).ToList();
                string trump = show.Select(l => Regex.Match(l, "^  Table/TrumpIcons/Trump(\\w+):").Groups[1].Value).FirstOrDefault(t => t != "");
                System.Func<string, int> rank = c => (Suit(c) == trump ? 100 : 0) + Value(c);
                string attack = slots.Where(g => g.Count() == 1).Select(g => g.First()).FirstOrDefault();
                string beat = attack == null ? null : hand.Where(c => Suit(c) == Suit(attack) ? Value(c) > Value(attack) : Suit(c) == trump).OrderBy(rank).FirstOrDefault();
                if (hand.Count == 0) s.Send("wait 0.5");
                else if (show.Any(l => l.Contains("MatchButtons/GiveButton/"))) s.Send("tap GiveButton");
                else if (slots.Count == 0) { s.Send("tap CardInstance" + hand.OrderBy(rank).First()); s.Send("tap TalonCollider"); }
                else if (beat != null) { s.Send("tap CardInstance" + beat); s.Send("tap CardInstance" + attack); }
                else if (attack != null) s.Send("tap TakeButton");
                else if (show.Any(l => l.Contains("MatchButtons/PassButton/"))) s.Send("tap PassButton");
                else s.Send("wait 0.5");
            }
            foreach (string command in new[] { "wait 8", "tap ExitButton", "wait 10" }) s.Send(command);
            if (end == "Celebrate") return;
        }
        Assert.Fail("no match won");
    }

    [Fact]
    public void RateDialogAfterTheThirdWinLeadsToRatingOrFeedback()
    {
        foreach (bool likes in new[] { true, false })
        {
            PlayerRun run = Returning("{\"playerTotalWins\":\"2\"}");
            var s = new Session(run, "3");
            using (s)
            {
                foreach (string command in GuestLogin.Trim().Split('\n')) s.Send(command);
                WinABotMatch(s);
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
                    s.Send("type FeedbackInput More rooms, please");
                    Assert.Contains("SendRateMessage: More rooms, please", s.Send("tap SendButton"));
                    s.Send("wait 1");
                    Assert.DoesNotContain("RateNoDialog", s.Show());
                    Assert.Contains("More rooms, please", File.ReadAllText(Path.Combine(run.server, "firebase.json")));
                }
            }
            Assert.DoesNotContain(s.log, l => l.Contains("Exception:"));
        }
    }

    [Fact]
    public void LegalReturnsToSettingsAndEscapeOffersToQuit()
    {
        string output = new PlayerRun().Run(GuestLogin + "tap SettingsButton\nwait 1\ntap SupportTab\ntap LegalButton\nwait 1\nshow\ntap PrivacyButton\ntap CloseButton\nwait 1\n" +
            "show\ntap CloseButton\nwait 1\nkey Escape\nwait 1\nshow\ntap QuitButton\nwait 5\nshow\n");
        string[] shows = Shows(output);
        Assert.Contains(Dialogs + "LegalAndSupportDialog/Holder/Content/PrivacyButton/Label: Privacy policy", shows[0]);
        Assert.Contains("Android: MiscellaneousFunction(OpenPrivacy)", output);
        Assert.Contains(Dialogs + "SettingsDialog/Holder/Content/Title: Settings", shows[1]);
        Assert.DoesNotContain("LegalAndSupportDialog", shows[1]);
        Assert.Contains(Dialogs + "QuitDialog/Holder/Content/Title: Do you want to quit?", shows[2]);
        Assert.EndsWith("Application.Quit", output.Trim());
        Assert.Equal(3, shows.Length);
    }
}
