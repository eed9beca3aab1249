/*
 * Runs the prototype scenes in two ways. Scenes 6, 7 and 8 run as game processes fed scripts;
 * RunHere instead builds a scene from components inside this test process and calls manager
 * methods directly. OldNetworkGame starts a host and a client on one server folder and paces them
 * with short real-time sleeps and scripted waits, so messages cross between them. Each process's
 * output passes Clean before the test's own checks, and the in-process tests set private fields by
 * reflection to stage exact hands and decks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using static Scripts;

/// <summary>The three earlier versions of the game, each started as its own scene.</summary>
public class PrototypeTests
{
    /// <summary>
    /// The shared check for every process run here: the output must hold no exception and no "not
    /// found:" line anywhere.
    /// </summary>
    static void Clean(string output)
    {
        Assert.DoesNotContain("Exception:", output);
        Assert.DoesNotContain("not found:", output);
    }

    [Fact]
    public void TwoSeatGameDealsPlaysTakesGivesAndRefillsForBothSeats()
    {
        // Scene 6. The steps cover the pass, take and give buttons of both seats, and the single
        // final show dumps the table for the counts below.
        string output = new PlayerRun().Run(string.Join("\n",
            "wait 5", "drag CardInstance9ofClubs CardInstanceQueenofClubs", "wait 1",
            "tap CardInstance9ofClubs", "drag CardInstance9ofClubs TalonCollider", "wait 1",
            "tap CardInstance10ofHearts", "tap CardInstance10ofHearts", "drag CardInstance10ofClubs TalonCollider", "wait 1",
            "tap SinglePlayerCardControllerPlayer1/ButtonPass", "wait 5",
            "drag CardInstance10ofHearts TalonCollider", "wait 1", "tap SinglePlayerCardControllerPlayer1/ButtonTake", "wait 1",
            "tap SinglePlayerCardControllerPlayer2/ButtonGive", "wait 5",
            "drag CardInstanceJackofClubs TalonCollider", "wait 1", "drag CardInstanceQueenofClubs TalonCollider", "wait 1",
            "tap SinglePlayerCardControllerPlayer2/ButtonPass", "wait 5", "show", "quit"), 6);
        Clean(output);
        // Released over its own hand, the attacking card goes back; released over the table, it is played.
        Assert.Contains("CardDragedTo CardInstanceQueenofClubs\nkarte su iste\ntalon je prazan\nReturnCardsToHand", output);
        Assert.Contains("spustio kartu: CardInstance10ofClubs na poz: Slot0", output);
        Assert.Contains("SinglePlayerEnemyClickedTake", output);
        Assert.Contains("SinglePlayerEnemyClickedGive", output);
        Assert.Contains("spustio kartu: CardInstanceQueenofClubs na poz: Slot0", output);
        // Each seat passes once, so the log line appears exactly twice.
        Assert.Equal(2, Count(output, "SinglePlayerEnemyClickedPass"));
        Assert.Contains("Table/HandHolderPlayer/CardInstance10ofHearts", output);
        // Only one show runs, so these counts describe the final table: six cards in each hand and
        // four in the discard pile.
        Assert.Equal(6, Count(output, "  Table/HandHolderPlayer/"));
        Assert.Equal(6, Count(output, "  Table/HandHolderEnemy/"));
        Assert.Equal(4, Count(output, "  Table/DismissedCards/"));
    }

    [Fact]
    public void HotSeatGamePlaysByKeysUntilTheDeckRunsOut()
    {
        // Seed 21 deals diamonds as trump; "P1Take" taps PlayerOne's take button, a digit is that key.
        string moves = "0 0 2 0 P1Pass 0 1 0 3 P2Pass 0 0 P1Pass 0 4 4 P1Take P2Give 0 5 P2Pass 0 0 1 1 P1Pass 0 1 P2Pass 0 2 3 P2Take P1Give 0 3 P1Pass " +
            "0 5 5 P1Take P2Give 0 2 P2Pass 0 0 0 2 0 2 2 P2Take P1Give";
        // Worked example: "4" becomes "key Alpha4", and "P2Give" becomes "tap
        // PlayerTwo/ButtonGive", since m[1] picks the seat and Substring(2) the button.
        string script = "wait 0.5\n" + string.Join("\n", moves.Split(' ').Select(m => m.Length == 1 ? "key Alpha" + m
            : "tap Player" + (m[1] == '1' ? "One" : "Two") + "/Button" + m.Substring(2))) + "\nquit\n";
        var run = new PlayerRun();
        string output;
        // Scene 7 with seed 21 is fed the whole script at once rather than step by step through a
        // Session.
        using (Process p = run.Start(7, "21"))
        {
            // Output is read asynchronously before input is written, so a full pipe cannot block
            // either side; closing the input ends the script.
            Task<string> read = p.StandardOutput.ReadToEndAsync();
            p.StandardInput.Write(script);
            p.StandardInput.Close();
            // A run that has not exited within 60 seconds fails here.
            Assert.True(p.WaitForExit(60000));
            output = read.Result;
        }
        Clean(output);
        Assert.Contains("PlayerOne is attacking", output);
        Assert.Contains("PlayerTwo is defending", output);
        Assert.Contains("user defended with adut suit", output);
        Assert.Contains("PlayerOne ButtonPassClicked", output);
        Assert.Contains("PlayerOne ButtonTakeClicked", output);
        Assert.Contains("PlayerTwo ButtonGiveClicked", output);
        Assert.Contains("no more cards", output);
    }

    /// <summary>Two scene-8 devices on one server: each step ("H ..." for the host, "C ..." for the client) is sent,
    /// then both run a few frames; returns what each printed.</summary>
    static (string host, string client) OldNetworkGame(params string[] steps)
    {
        var host = new PlayerRun();
        var client = new PlayerRun(host.server);
        // Both processes load scene 8 with the same seed 222 and share the host's server folder.
        using (Process h = host.Start(8, "222"))
        using (Process c = client.Start(8, "222"))
        {
            Task<string> hostOut = h.StandardOutput.ReadToEndAsync(), clientOut = c.StandardOutput.ReadToEndAsync();
            // Flushes after each line so the process receives the step at once.
            void Send(Process p, string line) { p.StandardInput.WriteLine(line); p.StandardInput.Flush(); }
            foreach (string step in steps)
            {
                Send(step[0] == 'H' ? h : c, step.Substring(2));
                // After each step both sides get three rounds of a 250 ms sleep and a 0.2-second
                // wait, or six rounds for a "key C" step, so what one process sent can reach the
                // other before the next step.
                for (int i = 0; i < (step.Contains("key C") ? 6 : 3); i++) { Thread.Sleep(250); Send(h, "wait 0.2"); Send(c, "wait 0.2"); }
            }
            Send(h, "quit");
            Send(c, "quit");
            Assert.True(h.WaitForExit(30000) && c.WaitForExit(30000));
            Clean(hostOut.Result);
            Clean(clientOut.Result);
            return (hostOut.Result, clientOut.Result);
        }
    }

    [Fact]
    public void OldNetworkGameHostAndClientPlayARoundToTheEnd()
    {
        string[] cards = { "7 of Clubs", "Queen of Clubs", "7 of Spades", "8 of Spades", "7 of Diamonds", "10 of Hearts",
            "10 of Spades", "King of Spades", "10 of Diamonds", "Queen of Diamonds", "King of Clubs", "Ace of Hearts" };
        // The cards alternate between sides, the host taking the even indexes and the client the
        // odd ones, so each side taps six cards.
        var steps = cards.Select((card, i) => (i % 2 == 0 ? "H" : "C") + " tap PlayerHand/" + card).ToList();
        // Inserted right after the host's first card, so the client's dump shows its take button
        // and status at the point where it must answer.
        steps.Insert(1, "C show");
        // "key H" and "key C" come before any card is played, and the two closing shows dump both
        // tables at the end.
        var (hostLog, clientLog) = OldNetworkGame(new[] { "H key H", "C key C" }.Concat(steps).Concat(new[] { "H show", "C show" }).ToArray());
        Assert.Contains("igra moze da pocne", hostLog);
        Assert.Contains("id set: ClientPlayer  1", clientLog);
        Assert.Contains("ManagerCards/ButtonTake/Label: Take", clientLog);
        Assert.Contains("ManagerCards/GameStatus: Ti si na potezu", clientLog);
        // The host log must hold exactly six "UserClickedOnCard: 1" lines over the whole round.
        Assert.Equal(6, Count(hostLog, "UserClickedOnCard: 1"));
        Assert.Contains("user defended with adut suit", hostLog);
        Assert.Contains("pobedio napadac", hostLog);
        Assert.Contains("ManagerCards/GameStatus: Pobedio si", hostLog);
        Assert.Contains("ManagerCards/GameStatus: Izgubio si", clientLog);
    }

    [Fact]
    public void OldNetworkGameDefenderTakesAndThePassGivesItTheTable()
    {
        // The client takes the host's 7 of Clubs, the host passes; in the next attack the client answers with that card.
        var (hostLog, _) = OldNetworkGame("H key H", "C key C", "H tap PlayerHand/7 of Clubs", "C tap ButtonTake", "H show",
            "H tap ButtonPass", "H tap PlayerHand/7 of Spades", "C tap PlayerHand/7 of Clubs");
        Assert.Contains("ManagerCards/ButtonPass/Label: Pass", hostLog);
        Assert.Contains("napadac nece vise da baca karte, daj karte defenderu", hostLog);
        Assert.Contains("UserClickedOnCard: 1\nlast card was: 7 of Spades", hostLog);
    }

    /// <summary>Builds a scene in the test process, runs its first frame, then plays; returns what it printed.</summary>
    static string RunHere(Action build, Action play)
    {
        var log = new StringWriter();
        // The console writer and the current scene builder are saved so the finally block can
        // restore both, even if build or play throws.
        TextWriter console = Console.Out;
        Func<int, bool> builder = EngineLoop.sceneBuilder;
        Console.SetOut(log);
        try
        {
            // The replacement builder ignores the scene index and returns true after running
            // build, so loading scene 91 only builds this scene.
            EngineLoop.sceneBuilder = i => { build(); return true; };
            EngineLoop.LoadSceneNow(91);
            // Runs one frame of 1/30 second before play, so the built components have been through
            // a frame before play calls into them.
            EngineLoop.Frame(1f / 30);
            play();
        }
        finally { Console.SetOut(console); EngineLoop.sceneBuilder = builder; }
        return log.ToString();
    }

    static void SetField(object o, string name, object value)
    {
        // The name must be a non-public instance field found on the object's runtime type;
        // otherwise GetField returns null and SetValue throws.
        o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
    }

    static PlayerManagerFinal HotSeatSeat(string name)
    {
        // Each marker, control and button field gets its own empty GameObject, named for the role
        // it fills.
        PlayerManagerFinal seat = new GameObject(name).AddComponent<PlayerManagerFinal>();
        seat.myTurnObject = new GameObject("MyTurnMark");
        seat.amIAttackingObject = new GameObject("AttackingMark");
        seat.playerControlls = new GameObject("PlayerControlls");
        seat.buttonPass = new GameObject("ButtonPass");
        seat.buttonTake = new GameObject("ButtonTake");
        seat.buttonGive = new GameObject("ButtonGive");
        return seat;
    }

    [Fact]
    public void HotSeatGameEndsOnAnEmptyHandOnlyOnceTheDeckIsDone()
    {
        GameManagerFinal manager = null;
        PlayerManagerFinal one = null, two = null;
        bool twoAnswers = false, twoKeepsTheTurn = false;
        RunHere(() =>
        {
            manager = new GameObject("GameManagerFinal").AddComponent<GameManagerFinal>();
            new GameObject("TalonControllerFinal").AddComponent<TalonControllerFinal>();
            // The manager receives the seats as GameObjects, while one and two keep the
            // components, so play can set their hands and read their turns.
            manager.player1Object = (one = HotSeatSeat("PlayerOne")).gameObject;
            manager.player2Object = (two = HotSeatSeat("PlayerTwo")).gameObject;
        }, () =>
        {
            // PlayerOne attacks with its last card while the deck still holds cards: the defender answers.
            one.myHand = new Hand();
            manager.PlayerDropedAttackingCards();
            twoAnswers = two.isMyTurn;
            // With the deck done, PlayerTwo beats it with its last card: the game is over and the turn stays.
            Deck deck = (Deck)typeof(GameManagerFinal).GetField("mainDeck", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager);
            while (deck.CardsLeft() > 0) deck.DealCard();
            two.myHand = new Hand();
            manager.PlayerDropedDefendingCard();
            twoKeepsTheTurn = two.isMyTurn && !one.isMyTurn;
        });
        // Both flags are set inside play and asserted only after RunHere has restored the console
        // and the builder.
        Assert.True(twoAnswers);
        Assert.True(twoKeepsTheTurn);
    }

    static Hand Cards(params (int value, int suit)[] cards)
    {
        var hand = new Hand();
        // Cards are added in the order given, so the first tuple is the hand's first card.
        foreach (var c in cards) hand.AddCard(new Card(c.value, c.suit));
        return hand;
    }

    [Fact]
    public void OldNetworkGameTakeThatEndsTheRoundLeavesNoValueForTheNextAttack()
    {
        ManagerDurak manager = null;
        GameObject client = null;
        string output = RunHere(() =>
        {
            manager = new GameObject("ManagerDurak").AddComponent<ManagerDurak>();
            new GameObject("ServerPlayer").AddComponent<PlayerControllerInstance>();
            client = new GameObject("ClientPlayer");
            client.AddComponent<PlayerControllerInstance>();
        }, () =>
        {
            client.name = "ClientPlayer";
            SetField(manager, "adutSuit", Card.HEARTS);
            // Hearts are trump. The host holds both 7s and two diamonds; the client holds the Jack
            // (11) of diamonds that beats the 10.
            SetField(manager, "handPlayerOne", Cards((7, Card.CLUBS), (7, Card.HEARTS), (9, Card.DIAMONDS), (10, Card.DIAMONDS)));
            SetField(manager, "handPlayerTwo", Cards((11, Card.DIAMONDS), (12, Card.CLUBS), (13, Card.CLUBS), (8, Card.HEARTS), (9, Card.HEARTS), (10, Card.HEARTS)));
            // Unshuffled, so the host's refill is the 6 to 9 of spades.
            SetField(manager, "mainDeck", new Deck(6, false, true));
            // The host attacks with a 7, the client takes, the host adds its other 7 and the table goes to the client.
            manager.UserClickedOnCard(0, Card.CLUBS, 7);
            manager.ButtonTakeClicked();
            manager.UserClickedOnCard(0, Card.HEARTS, 7);
            // The next round: the 10 of diamonds is beaten, and the host's new 7 of spades has no value on the table.
            manager.UserClickedOnCard(0, Card.DIAMONDS, 10);
            manager.UserClickedOnCard(1, Card.DIAMONDS, 11);
            // The 7 of spades matches neither the 10 nor the Jack on the table, so this attack
            // must be refused even though 7s were played in the round the client took.
            manager.UserClickedOnCard(0, Card.SPADES, 7);
        });
        Assert.Contains("napadac nema vise mogucnosti, daj karte defenderu", output);
        Assert.Contains("napadac nema vise mogucnosti, odbaci karte", output);
        // Exactly one refusal must be logged across both rounds; a second would mean the 7s from
        // the taken round still counted toward the new attack.
        Assert.Equal(1, Count(output, "user attacked with this value before"));
        Assert.DoesNotContain("Exception:", output);
    }
}
