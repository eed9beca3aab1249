using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;
using static Scripts;

/// <summary>The online match (scene 3, job 37): two player processes on one PlayFab and matchmaking server
/// enter room 1 (fee 250 of the 1000 coins, reward 475), one hosts, the other joins.</summary>
public class OnlineMatchTests
{
    [Fact]
    public void TwoDevicesMeetRelayTheirMovesAndAgreeOnTheEnd()
    {
        string server = PlayerRun.NewFolder("server");
        using (var host = new Session(new PlayerRun(server), "1"))
        using (var guest = new Session(new PlayerRun(server), "2"))
        {
            Meet(host, guest);
            string h = host.Show(), g = guest.Show();
            List<string> hostHand = Cards(h, "HandHolderPlayer"), guestHand = Cards(g, "HandHolderPlayer");
            var table = new TableView(h.Split('\n'));
            string trump = table.trump;

            // The host leads its lowest card; seeds 1 and 2 deal the guest a card that beats it.
            string lead = hostHand.OrderBy(table.Rank).First();
            host.Send("tap CardInstance" + lead);
            host.Send("tap TalonCollider");
            host.Send("tap SortButton");
            Both(host, guest, 2);
            string attacked = guest.Show();
            // The guest selects its card, then selects and deselects another before tapping the talon (issue 13).
            string beat = guestHand.Where(c => table.Beats(c, lead)).OrderBy(table.Rank).First();
            string other = guestHand.First(c => c != beat);
            guest.Tap(new[] { beat, other, other, lead });
            guest.Send("tap PlayerAvatar");
            guest.Send("tap ChatOption3");
            Both(host, guest, 1);
            string defended = host.Show();

            for (int i = 0; i < 200 && !(Ended(host) && Ended(guest)); i++) Both(host, guest, 0.5f);
            Both(host, guest, 8);
            Session winner = host.Output.Contains("Celebrate") ? host : guest, loser = winner == host ? guest : host;
            string won = winner.Show(), lost = loser.Show();

            foreach (Session d in new[] { host, guest })
            {
                Assert.DoesNotContain("Exception:", d.Output);
                Assert.True(d.Output.IndexOf("FoundPlayer") < d.Output.IndexOf("WheelDidStop"));
            }
            Assert.Contains("SetEnemyData: " + Json(guest), host.Output);
            Assert.Contains("SetEnemyData: " + Json(host), guest.Output);
            Assert.Contains("\"flagName\":\"US\"", Json(host));
            Assert.Contains("Canvas/EnemyProfile/EnemyName: " + Field(guest, "playerName"), h);
            Assert.Contains("Canvas/EnemyProfile/EnemyLevel: " + Field(guest, "currentLevel"), h);
            Assert.Contains("Canvas/EnemyProfile/EnemyName: " + Field(host, "playerName"), g);
            Assert.DoesNotContain("WheelScreen", h + g);
            Assert.Equal(6, hostHand.Count);
            Assert.Equal(hostHand, Cards(g, "HandHolderEnemy"));
            Assert.Equal(guestHand, Cards(h, "HandHolderEnemy"));
            Assert.Contains("Table/TrumpIcons/Trump" + trump + ":", g);
            Assert.Single(Regex.Matches(g, "Table/TrumpIcons/"));
            Assert.Contains("Table/CardsLeftCounter/CardsLeft: 24", g);

            Assert.Contains("Table/TalonCollider/Talon/Slot0/CardInstance" + lead + "/Face", attacked);
            Assert.Contains("Canvas/MatchButtons/TakeButton/Text: Take", attacked);
            Assert.Contains("RpcEnemyChangedOrder: 0", guest.Output);
            Assert.Contains("Table/TalonCollider/Talon/Slot0/CardInstance" + beat + "/Face", defended);
            Assert.Contains("Table/HandHolderEnemy/CardInstance" + other + "/Face", defended);
            Assert.Contains("Canvas/MatchButtons/PassButton/Text: Pass", defended);
            Assert.Matches("Canvas/EnemyProfile/EnemyMessage3/Bubble/Variants/Variant\\d: Hello!", defended);

            // Neither plays on: the clock plays for both until one has timed out three times in a row.
            Assert.Contains("numberOfConsecutivePenalties: 3\nizgubio si jer si debil", loser.Output);
            Assert.Contains("Moan", loser.Output);
            Assert.Contains("Canvas/WinLose/Panel/WinLoseDialog/Dialog/WinLetters: You won!", won);
            Assert.Contains("Canvas/WinLose/Panel/WinLoseDialog/Dialog/LoseLetters: You lost", lost);
            Assert.Contains("OnAddedInGameCurrency: CO balance: 1225", winner.Output);
        }
    }

    /// <summary>The guest leaves by the quit dialog, or its device goes offline, which cuts the link as a lost
    /// one (back online, the match stays lost); either way the host is told that its opponent left.</summary>
    [Theory]
    [InlineData("tap SettingsButton\ntap LeaveButton\ntap QuitYesButton", "LobbyCanvas/TopBar/CoinsAmount: 750")]
    [InlineData("net off\nwait 1\nnet on", "Canvas/SomethingWrongDialog/Holder/Title: Something went wrong.")]
    public void TheOtherSideWinsWhenOneLeavesMidMatch(string leave, string guestSees)
    {
        string server = PlayerRun.NewFolder("server");
        using (var host = new Session(new PlayerRun(server), "1"))
        using (var guest = new Session(new PlayerRun(server), "2"))
        {
            Meet(host, guest);
            guest.SendScript(leave);
            Both(host, guest, 1.5f);
            string checking = host.Show();
            Both(host, guest, 5.5f);
            string left = host.Show();
            host.Send("tap OkButton");
            Both(host, guest, 8);
            string won = host.Show(), ended = guest.Show();
            Assert.DoesNotContain("Exception:", host.Output + guest.Output);
            Assert.Contains("OnServerDisconnect: 1", checking);
            Assert.Contains("Canvas/WaitLoader: Please wait...", checking);
            Assert.Contains("Canvas/OpponentLeftDialog/Holder/Title: Your opponent left the game.", left);
            Assert.Contains("Canvas/WinLose/Panel/WinLoseDialog/Dialog/WinLetters: You won!", won);
            Assert.Contains("OnAddedInGameCurrency: CO balance: 1225", host.Output);
            Assert.Contains(guestSees, ended);
            Assert.Equal(new[] { 750, 1225 }, host.run.Accounts().Select(a => (int)a["currencies"]["CO"]).OrderBy(c => c));
        }
    }

    /// <summary>Both enter room 1; the host opens a match, the guest joins it, and both run until the deal is done.</summary>
    static void Meet(Session host, Session guest)
    {
        foreach (string command in (ToRoom1 + "wait 1").Split('\n')) { host.Send(command); guest.Send(command); }
        host.Send("tap HostTheGame");
        guest.Send("tap JoinTheGame");
        Both(host, guest, 10);
    }

    /// <summary>Runs both devices in turns of half a second, leaving time for what one sent to reach the other.</summary>
    static void Both(Session a, Session b, float seconds)
    {
        for (float t = 0; t < seconds; t += 0.5f)
            foreach (Session d in new[] { a, b })
            {
                d.Send("wait 0.5");
                Thread.Sleep(20);
            }
    }

    static bool Ended(Session d) { return d.Output.Contains("Celebrate") || d.Output.Contains("Moan"); }
    static string Json(Session d) { return Regex.Match(d.Output, "jsonData: (.+)").Groups[1].Value; }
    static string Field(Session d, string name) { return Regex.Match(Json(d), "\"" + name + "\":\"?([^\",]+)").Groups[1].Value; }

    static List<string> Cards(string show, string holder)
    {
        return Regex.Matches(show, "Table/" + holder + "/CardInstance(.+)/Face").Select(m => m.Groups[1].Value).ToList();
    }

    /// <summary>A host alone creates its match once and waits for a guest; a create or a join that fails (with no
    /// match info) is only reported.</summary>
    [Fact]
    public void AHostCreatesOneMatchAndAFailedCreateOrJoinIsReported()
    {
        string output = new PlayerRun().Run("tap HostTheGame\nwait 7\nquit\n", 3);
        Assert.Single(Regex.Matches(output, "Creating Room: "));
        Assert.DoesNotContain("Exception:", output);

        var network = new GameObject("NetworkManager");
        network.AddComponent<NetworkManager>();
        HostJoinControll hostJoin = network.AddComponent<HostJoinControll>();
        try
        {
            hostJoin.OnMatchCreate(false, "Request timed out", null);
            hostJoin.OnMatchJoined(false, "Match is full", null);
        }
        finally
        {
            Object.DestroyImmediate(network);
            HostJoinControll.instance = null;
        }
    }
}
