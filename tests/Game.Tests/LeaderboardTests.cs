/*
 * Checks the weekly leaderboard and last week's reward by running the game against saved server
 * state. Board logs a guest in once, then rewrites that state: the statistic gets a version and a
 * next reset, the guest's own account holds its score, and extra players follow with falling
 * scores. Each test then runs the same PlayerRun again, so the game reads the edited state on its
 * next login. The results are read from the `show` dumps and the log lines.
 */
using System;
using System.Text.Json.Nodes;
using Xunit;
using static MatchPlayer;
using static Scripts;

/// <summary>The weekly leaderboard (job 32) and last week's reward (dialog 41). Each run first logs in
/// as a guest, then puts the other players into the PlayFab stand-in's saved state with their scores.</summary>
public class LeaderboardTests
{
    const string Stat = "Durak Weekly Leaderboard";
    /// <summary>
    /// Waits for the lobby, taps the guest button and waits again; each script appends its own
    /// steps after it, both in Board and in every later run.
    /// </summary>
    const string ShortGuestLogin = "wait 10\ntap GuestButton\nwait 5\n";

    /// <summary>A run whose player has logged in once; then the board holds `others` players scoring
    /// 1000, 960, 920, … and the player's own score, in the statistic's `version`, reset at `reset`.</summary>
    static PlayerRun Board(int others, int playerScore, int version, DateTime reset)
    {
        var run = new PlayerRun();
        run.Run(ShortGuestLogin + "quit\n");
        // The edit needs the first run's account to exist, which is why it comes after that run;
        // accounts[0] is treated as this run's own guest.
        run.EditServerState(state =>
        {
            // The reset time is written as UTC with a literal Z; a past time, as with AddHours(-1)
            // below, ends the week.
            state["statistics"][Stat] = new JsonObject { ["version"] = version, ["nextReset"] = reset.ToString("yyyy-MM-ddTHH:mm:ssZ") };
            JsonArray accounts = state["accounts"].AsArray();
            accounts[0]["statistics"] = Scores(version, playerScore);
            // Player i scores 1000 - 40*i, so with 24 others the scores run 1000, 960, … down to
            // 80 at i = 23. Avatars cycle through localAvatar0 to localAvatar3 because i % 4 binds
            // before the concatenation.
            for (int i = 0; i < others; i++)
                accounts.Add(new JsonObject { ["playFabId"] = "P" + i, ["displayName"] = "Player" + i, ["avatarUrl"] = "localAvatar" + i % 4, ["countryCode"] = "RU", ["statistics"] = Scores(version, 1000 - 40 * i) });
        });
        return run;
    }

    /// <summary>
    /// Stores a score under the statistic name, keyed by the version number written as a string.
    /// </summary>
    static JsonObject Scores(int version, int value) { return new JsonObject { [Stat] = new JsonObject { [version.ToString()] = value } }; }

    [Fact]
    public void BoardOfTwentyFiveShowsTopTwentyOwnPlaceAndCountdown()
    {
        // Worked example: 13 others (Player0 at 1000 to Player12 at 520) beat 500, so the guest is
        // place 14 in Row13, Player13 at 480 is place 15, and Row19 ends with Player18 at 280. 630
        // seconds to the reset shows as 10 minutes, and after the 60-second wait as 9.
        PlayerRun run = Board(24, 500, 0, DateTime.UtcNow.AddSeconds(630));
        string output = run.Run(ShortGuestLogin + "show\ntap LeaderboardButton\nwait 2\nshow\nwait 60\nshow\ntap BackButton\nwait 1\nshow\nquit\n");
        string[] shows = Shows(output);
        Assert.Contains("TopBar/LeaderboardButton/TimeLeft: 10 min left", shows[0]);
        string list = "LobbyCanvas/Leaderboard/LeaderboardList/";
        Assert.Contains(list + "Row0/Place: 1.\n  " + list + "Row0/Name: Player0\n  " + list + "Row0/Score: 1000\n  " + list + "Row0/Crown0: 👑", shows[1]);
        Assert.Contains(list + "Row2/Crown1: 👑", shows[1]);
        Assert.Contains(list + "Row5/Crown2: 👑", shows[1]);
        Assert.DoesNotContain(list + "Row6/Crown", shows[1]);
        Assert.Contains(list + "Row13/Name: User", shows[1]);
        Assert.Contains(list + "Row13/Score: 500\n  " + list + "Row14/Place: 15.\n  " + list + "Row14/Name: Player13", shows[1]);
        Assert.Contains(list + "Row19/Place: 20.\n  " + list + "Row19/Name: Player18\n  " + list + "Row19/Score: 280", shows[1]);
        Assert.DoesNotContain("Player19", shows[1]);
        Assert.Contains("LobbyCanvas/Leaderboard/PlayerRow/Place: 14.", shows[1]);
        Assert.Contains("TopBar/LeaderboardButton/TimeLeft: 9 min left", shows[2]);
        Assert.DoesNotContain("LobbyCanvas/Leaderboard/", shows[3]);
        Assert.DoesNotContain("Exception:", output);

        // A new device's first launch logs in from the lobby, as a guest of its own, and has the countdown too.
        string first = new PlayerRun(run.server).Run(ShortGuestLogin + "show\nquit\n");
        Assert.Matches(@"TopBar/LeaderboardButton/TimeLeft: \d+ min left", Shows(first)[0]);
        // The 24 others, the first run's guest and the new device's guest make 26 accounts.
        Assert.Equal(26, run.Accounts().Count);
    }

    [Fact]
    public void WonMatchRaisesTheScoreByTheCoinsWon()
    {
        // With a score of 0 the guest is below all 24 others, at place 25. A win in room 1 adds
        // 475 to the score, which sits between Player13 (480) and Player14 (440), giving place 15
        // in Row14.
        PlayerRun run = Board(24, 0, 0, DateTime.UtcNow.AddDays(3));
        using (var s = new Session(run, "4"))
        {
            s.SendScript(ShortGuestLogin + "tap LeaderboardButton\nwait 2");
            string before = s.Show();
            s.SendScript("tap BackButton\ntap RoomButton1\nwait 1\ntap PlayButton");
            // Waits up to 60 one-second steps for the deal's log line before greeting and playing;
            // the loop body is empty because the condition itself sends the wait.
            for (int i = 0; i < 60 && !s.Send("wait 1").Contains("SetStardDeck"); i++) { }
            s.SendScript(SayHello);
            PlayByTaps(s);
            s.SendScript("wait 8\ntap ExitButton\nwait 10\ntap LeaderboardButton\nwait 2");
            string after = s.Show();
            string output = s.Output;
            Assert.Contains("Celebrate", output);
            Assert.Contains("LobbyCanvas/Leaderboard/PlayerRow/Place: 25.", before);
            Assert.Contains("LobbyCanvas/Leaderboard/LeaderboardList/Row14/Score: 475", after);
            Assert.Contains("LobbyCanvas/Leaderboard/PlayerRow/Place: 15.", after);
            Assert.DoesNotContain("Exception:", output);
        }
    }

    [Fact]
    public void FewerThanTwentyPlayersKeepTheButtonHidden()
    {
        // The 18 others and the guest make the 19 players the log reports, one short of the 20 the
        // button needs.
        PlayerRun run = Board(18, 500, 0, DateTime.UtcNow.AddDays(3));
        string output = run.Run(ShortGuestLogin + "show\nquit\n");
        Assert.Contains("broj ljudi u listi: 19", output);
        Assert.Contains("nema 20 na listi", output);
        Assert.DoesNotContain("LeaderboardButton", Shows(output)[0]);
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void LastWeeksTopTwentyPlaceIsRewardedOnce()
    {
        // Version 3 with a reset an hour ago makes these scores last week's. Only Player0 to
        // Player3 beat 850, so the guest finished 5th, and the 20000-coin reward brings the top
        // bar to 21000.
        PlayerRun run = Board(24, 850, 3, DateTime.UtcNow.AddHours(-1));
        string output = run.Run(ShortGuestLogin + "show\ntap CloseButton\nwait 2\nquit\n");
        string shown = Shows(output)[0];
        string dialog = "LobbyCanvas/Dialogs/LastWeekResultsDialog/Holder/Content/";
        Assert.Contains("currentLeaderboardVersion: 4", output);
        Assert.Contains("last week you finished 5 with score 850", output);
        Assert.Contains(dialog + "Place: 5", shown);
        Assert.Contains(dialog + "Coins/Amount: 20000", shown);
        Assert.DoesNotContain(dialog + "Diamonds", shown);
        Assert.Contains("TopBar/CoinsAmount: 21000", shown);
        Assert.DoesNotContain("Exception:", output);

        // A second login on the same run finds version 3 recorded as awarded, so the dialog stays
        // closed and the coins stay at 21000.
        output = run.Run(ShortGuestLogin + "show\nquit\n");
        Assert.Contains("lastAwardedLeaderboard: 3", output);
        Assert.DoesNotContain("LastWeekResultsDialog", Shows(output)[0]);
        Assert.Contains("TopBar/CoinsAmount: 21000", Shows(output)[0]);
    }
}
