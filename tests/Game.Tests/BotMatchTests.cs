/*
 * Tests of the bot match, run in two ways. Most tests drive a seeded Session with text commands
 * (tap, wait, key, net off) and read its UI snapshots (Show), its accumulated Output and the saved
 * account JSON. The others build a small table in the test process with MiniTable. They call
 * match, talon, bot and clock methods directly, reaching private ones through reflection, and step
 * time with EngineLoop.Frame. Console output is pointed at the table's log around each such call,
 * so every test can check that no "Exception:" line was written. MiniTable resets the static trump
 * and flag fields first, because those outlive each table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static MatchPlayer;
using static Scripts;

/// <summary>Matchmaking with the bot fallback, the match against the bot and its result (scenes 3 and 4).</summary>
public class BotMatchTests
{
    /// <summary>
    /// Seed 1 brings no opponent in room 1. The bot match must start after the search, and the
    /// opponent found, wheel stop and deck setup lines must come in that order.
    /// </summary>
    [Fact]
    public void NoOpponentInTheSearchTimeStartsTheBotMatch()
    {
        using (var s = new Session(new PlayerRun(), "1"))
        {
            s.SendScript(ToRoom1);
            // Fourteen seconds in, the snapshot must still show the search screen, with its timer
            // text starting 00:0.
            s.Send("wait 14");
            string searching = s.Show();
            // With no script, UntilFirstTurn only waits for the player's turn.
            UntilFirstTurn(s);
            string match = s.Show();
            string output = s.Output;
            Assert.DoesNotContain("Exception:", output);
            Assert.Contains("Canvas/WheelScreen/FindingOpponent: Finding an opponent...", searching);
            Assert.Contains("Canvas/WheelScreen/TimerText: 00:0", searching);
            // IndexOf gives -1 for a missing line, so a missing bot line makes this check fail
            // whenever the timer line was written.
            Assert.True(output.IndexOf("no opponent found, starting bot") > output.IndexOf("TimerText: 00:0"));
            // LastIndexOf is used because the deck line may also be logged earlier; only the last
            // one has to follow the wheel stop.
            Assert.True(output.IndexOf("FoundPlayer") < output.IndexOf("WheelDidStop") && output.IndexOf("WheelDidStop") < output.LastIndexOf("SetStardDeck"));
            Assert.Contains(Regex.Match(match, "Canvas/EnemyProfile/EnemyName: (.+)").Groups[1].Value, FakePeople());
            // InRange is inclusive, so levels 10 through 39 pass. If the level line is missing,
            // int.Parse gets an empty string and throws.
            Assert.InRange(int.Parse(Regex.Match(match, "Canvas/EnemyProfile/EnemyLevel: (\\d+)").Groups[1].Value), 10, 39);
        }
    }

    [Fact]
    public void FullMatchPlayedByTapsPaysTheWinAndReturnsToTheLobby()
    {
        // Seed 45 deals a match that the taps below win, with every kind of move on the way.
        using (Session s = UntilFirstTurn(new Session(new PlayerRun(), "45"), ToRoom1))
        {
            s.SendScript(SayHello);
            // PlayByTaps returns the kind of each move it made. The set comparison ignores repeats
            // and order.
            List<string> done = PlayByTaps(s);
            // Taken right after play ends, before the result screen, so the chat lines are looked
            // for in the output up to that point.
            string chat = s.Output;
            // Eight seconds let the result dialog count the reward up before the snapshot.
            s.Send("wait 8");
            string result = s.Show();
            s.Send("tap ExitButton");
            s.Send("wait 8");
            string lobby = s.Show();
            s.Send("tap ProfileButton");
            string profile = s.Show();
            string output = s.Output;
            Assert.DoesNotContain("Exception:", output);
            Assert.Superset(new HashSet<string> { "lead", "pair", "suit defence", "trump defence", "take", "pass", "give", "add" }, new HashSet<string>(done));
            Assert.Contains("Canvas/PlayerProfile/PlayerMessage3: Hello!", chat);
            Assert.Contains("Canvas/EnemyProfile/BotMessage3: Hello!", chat);
            Assert.Contains("Bot se brani---baca kartu", output);
            Assert.Contains("Bot napada---prazan talon", output);
            // Each pass or give should be followed by a refill, so the output holds at least as
            // many refill lines as those moves.
            Assert.True(Count(output, "RefillHandsWithCards") >= done.Count(d => d == "pass" || d == "give"));
            Assert.Contains("Celebrate", output);
            Assert.Contains("Canvas/WinLose/Panel/WinLoseDialog/Dialog/WinLetters: You won!", result);
            // The reward counts up in steps of 10 and ends at the 475 paid.
            Assert.Contains("Canvas/WinLose/Panel/WinLoseDialog/Dialog/Reward: 475", result);
            // 1225 is the 750 left after room 1's fee of 250 (see the quit test) plus the 475 won.
            Assert.Contains("OnAddedInGameCurrency: CO balance: 1225", output);
            Assert.Contains("Successfully updated user stats piggy", output);
            Assert.Contains("Android: LogEventOnAppsFlyer(games_won_1)", output);
            Assert.Contains("LobbyCanvas/TopBar/CoinsAmount: 1225", lobby);
            Assert.Contains("ProfilePageDialog/Holder/Content/Wins: 1", profile);
            Assert.Contains("ProfilePageDialog/Holder/Content/BestWinStreak: 1", profile);
            JsonNode account = s.run.Account();
            // The weekly statistic is read under the key "0" and must equal the match reward.
            Assert.Equal(475, (int)account["statistics"]["Durak Weekly Leaderboard"]["0"]);
            // userData keeps piggyCoins as a string, so it is parsed before the comparison.
            Assert.True(int.Parse((string)account["userData"]["piggyCoins"]) > 0);
        }
    }

    [Fact]
    public void IllegalMovesAreRefused()
    {
        // Seed 13 deals a match in which all three illegal moves come up.
        using (Session s = UntilFirstTurn(new Session(new PlayerRun(), "13"), ToRoom1))
        {
            s.SendScript(SayHello);
            // The true argument also makes PlayByTaps try refused moves, reported as "lower",
            // "over" and "values".
            List<string> done = PlayByTaps(s, true);
            string output = s.Output;
            Assert.DoesNotContain("Exception:", output);
            Assert.Superset(new HashSet<string> { "lower", "over", "values" }, new HashSet<string>(done));
            Assert.Contains("ne moze da se brani sa def s:", output);
            Assert.Contains("ne moze vise karata da se baci", output);
            Assert.Contains("nisu sve karte iste", output);
            // The generic refusal line appears exactly three times across the whole match.
            Assert.Equal(3, Count(output, "click na talon nije dobar"));
        }
    }

    [Fact]
    public void ThreeTimeOutsInARowLoseTheMatchOnce()
    {
        using (Session s = UntilFirstTurn(new Session(new PlayerRun(), "1"), ToRoom1))
        {
            // With no input for 40 seconds, three turns run out; the snapshot must show the error
            // dialog.
            s.Send("wait 40");
            string wrong = s.Show();
            // OK closes the dialog; 12 seconds later the result screen must show the loss.
            s.Send("tap OkButton");
            s.Send("wait 12");
            string result = s.Show();
            string output = s.Output;
            Assert.DoesNotContain("Exception:", output);
            // The clock plays for the player: the first card on the empty talon, then a pass; the third time-out loses.
            Assert.Contains("numberOfConsecutivePenalties: 1\nspusta karte", output);
            Assert.Contains("numberOfConsecutivePenalties: 2\nEnemyStartedTurn\nRefillHandsWithCards", output);
            Assert.Contains("numberOfConsecutivePenalties: 3\nizgubio si jer si debil", output);
            Assert.Contains("Canvas/SomethingWrongDialog/Holder/Title: Something went wrong.", wrong);
            Assert.Contains("Canvas/WinLose/Panel/WinLoseDialog/Dialog/LoseLetters: You lost", result);
            // playerTotalLoses is stored as a string. It must read "1": three penalties count a
            // single loss.
            Assert.Equal("1", (string)s.run.Account()["userData"]["playerTotalLoses"]);
        }
    }

    [Fact]
    public void LosingTheConnectionEndsTheMatch()
    {
        using (Session s = UntilFirstTurn(new Session(new PlayerRun(), "1"), ToRoom1))
        {
            // The network is cut on the player's first turn.
            s.Send("net off");
            // Four seconds later only the wait loader may show, not the error dialog.
            s.Send("wait 4");
            string waiting = s.Show();
            // Six seconds after that, the error dialog must have replaced the loader.
            s.Send("wait 6");
            string wrong = s.Show();
            string output = s.Output;
            Assert.DoesNotContain("Exception:", output);
            Assert.Contains("DisconnectedFromInternet", output);
            Assert.Contains("Canvas/WaitLoader: Please wait...", waiting);
            Assert.DoesNotContain("SomethingWrongDialog", waiting);
            Assert.DoesNotContain("Canvas/WaitLoader", wrong);
            Assert.Contains("Canvas/SomethingWrongDialog/Holder/Title: Something went wrong.", wrong);
            // The time-out loss line must not appear, so a lost connection does not end the match
            // as a loss by time-outs.
            Assert.DoesNotContain("izgubio si jer si debil", output);
        }
    }

    [Fact]
    public void QuittingByTheQuitDialogCountsALoss()
    {
        using (Session s = UntilFirstTurn(new Session(new PlayerRun(), "1"), ToRoom1))
        {
            // The first leave request only opens the dialog, which Escape must close again.
            s.Send("tap SettingsButton");
            s.Send("tap LeaveButton");
            string asked = s.Show();
            s.Send("key Escape");
            s.Send("wait 1");
            string closed = s.Show();
            s.Send("tap SettingsButton");
            s.Send("tap LeaveButton");
            // The second time the quit is confirmed, and the player goes back to the lobby.
            s.Send("tap QuitYesButton");
            s.Send("wait 8");
            string lobby = s.Show();
            string output = s.Output;
            Assert.DoesNotContain("Exception:", output);
            Assert.Contains("Canvas/QuitDialog/Holder/Title: Leave the game?", asked);
            Assert.DoesNotContain("Canvas/QuitDialog", closed);
            // The games played event must directly follow the quit line, with nothing logged in
            // between.
            Assert.Contains("QuitToMainMenu\nAndroid: LogEventOnAppsFlyer(games_played_1)", output);
            // 750 is the starting 1000 less room 1's fee of 250; quitting refunds nothing.
            Assert.Contains("LobbyCanvas/TopBar/CoinsAmount: 750", lobby);
            Assert.Equal("1", (string)s.run.Account()["userData"]["playerTotalLoses"]);
        }
    }

    /// <summary>
    /// Short names for the suits, so card tuples read as (value, suit).
    /// </summary>
    const int Spades = Card.SPADES, Hearts = Card.HEARTS, Diamonds = Card.DIAMONDS, Clubs = Card.CLUBS;

    [Fact]
    public void AttackAndDefenceLegality()
    {
        // Hearts are trump. On the talon: 9 of spades unbeaten, 7 of diamonds beaten by the 10, 10 of hearts unbeaten.
        var t = new MiniTable(Hearts, m =>
        {
            m.Slot((9, Spades));
            m.Slot((7, Diamonds), (10, Diamonds));
            m.Slot((10, Hearts));
            m.Hand(m.enemy, (6, Clubs), (7, Clubs), (8, Clubs), (9, Clubs));
            // Player hand indexes: 0 jack of spades, 1 8 of spades, 2 6 of hearts, 3 jack of
            // hearts, 4 king of clubs, 5 9 of diamonds, 6 9 of clubs, 7 7 of spades.
            m.Hand(m.player, (11, Spades), (8, Spades), (6, Hearts), (11, Hearts), (13, Clubs), (9, Diamonds), (9, Clubs), (7, Spades));
        });
        // Unbeaten cards lie on the talon, so taking is allowed and passing is not.
        Assert.True(t.talon.CheckTake());
        Assert.False(t.talon.CheckPass());
        // The unbeaten cards come back in slot order, skipping the beaten 7 of diamonds.
        Assert.Equal(new[] { "9 of Spades", "10 of Hearts" }, Enumerable.Range(0, 2).Select(i => t.talon.NotDefendedCards().GetCard(i).toString()));
        // The names of the slots that the hand card at this index could beat.
        string Beats(int card) { return string.Join(",", t.talon.CheckIfDropIsAvailableAnywhere(t.player.transform.GetChild(card)).Select(g => g.name)); }
        // The jack of spades beats only the 9 of spades. The 8 of spades is too low. The 6 of
        // hearts is a trump, so it beats the 9 of spades but not the higher trump 10. The jack of
        // hearts beats both. The king of clubs matches neither suit and is no trump.
        Assert.Equal("Slot0", Beats(0));
        Assert.Equal("", Beats(1));
        Assert.Equal("Slot0", Beats(2));
        Assert.Equal("Slot0,Slot2", Beats(3));
        Assert.Equal("", Beats(4));

        // Defending: the jack alone is accepted and the 8 is refused; the jack and the 6 of hearts
        // together are refused.
        t.match.isPlayerAttacking = false;
        Assert.True(t.Played(0));
        Assert.False(t.Played(1));
        Assert.False(t.Played(0, 2));

        // Attacking: the 9 of diamonds may be played because a 9 lies on the talon; no king does.
        t.match.isPlayerAttacking = true;
        Assert.True(t.match.CheckIfCardPlayable(t.player.transform.GetChild(5)));
        Assert.False(t.match.CheckIfCardPlayable(t.player.transform.GetChild(4)));
        // A 9 and a 7 are both on the talon, yet together they are refused because they differ;
        // the two 9s are accepted.
        Assert.False(t.Played(5, 7));
        Assert.True(t.Played(5, 6));
        // The enemy now holds three cards. With two unbeaten on the talon, the two 9s would make
        // four unbeaten against three cards, while one 9 makes three.
        t.enemy.transform.GetChild(0).SetParent(null);
        Assert.False(t.Played(5, 6));
        Assert.True(t.Played(5));
        Assert.DoesNotContain("Exception:", t.log.ToString());
    }

    [Fact]
    public void BotLeadsLowDefendsLowAndTakesWhenItCannot()
    {
        // Hearts are trump; the bot's hand is in the order its holder sorts it: by suit, trumps last, then value.
        var lead = MiniTable.BotMove(true, m => m.Hand(m.enemy, (10, Diamonds), (8, Clubs), (8, Spades), (12, Spades), (6, Hearts)));
        // The bot leads its lowest non-trump value, 8, with both 8s, not the 10 or the queen.
        Assert.Equal(new[] { "8 of Clubs", "8 of Spades" }, lead.Talon());

        // Sorted by value, a low trump comes first; the bot still leads its lowest other card.
        var trumpFirst = MiniTable.BotMove(true, m => m.Hand(m.enemy, (6, Hearts), (8, Spades), (9, Clubs), (12, Spades)));
        Assert.Equal(new[] { "8 of Spades" }, trumpFirst.Talon());

        // The bot beats the 9 of spades with the lowest spade above it, the 10, not the king or
        // the trump 7.
        var suit = MiniTable.BotMove(false, m => { m.Slot((9, Spades)); m.Hand(m.enemy, (7, Diamonds), (11, Clubs), (10, Spades), (13, Spades), (7, Hearts)); });
        Assert.Equal(new[] { "9 of Spades+10 of Spades" }, suit.Talon());

        // No club beats the ace, so the bot uses its lowest trump, the 7 of hearts, not the jack.
        var trump = MiniTable.BotMove(false, m => { m.Slot((14, Clubs)); m.Hand(m.enemy, (7, Diamonds), (8, Spades), (7, Hearts), (11, Hearts)); });
        Assert.Equal(new[] { "Ace of Clubs+7 of Hearts" }, trump.Talon());

        // Each attacking card is beaten in its own suit: the 10 on the spade, the 8 on the
        // diamond.
        var both = MiniTable.BotMove(false, m => { m.Slot((9, Spades)); m.Slot((7, Diamonds)); m.Hand(m.enemy, (8, Diamonds), (12, Clubs), (10, Spades)); });
        Assert.Equal(new[] { "9 of Spades+10 of Spades", "7 of Diamonds+8 of Diamonds" }, both.Talon());

        // No spade above the king and no trump, so the bot takes: the talon keeps the king alone
        // and the static take flag is set.
        var take = MiniTable.BotMove(false, m => { m.Slot((13, Spades)); m.Hand(m.enemy, (7, Diamonds), (8, Clubs), (9, Spades)); });
        Assert.Equal(new[] { "King of Spades" }, take.Talon());
        Assert.True(MatchControllFakeGame.enemyClickedOnTake);

        // After the player beat both, the bot adds its 8 of clubs once, though two 8s lie on the talon.
        var add = MiniTable.BotMove(true, m => { m.Slot((8, Spades), (10, Spades)); m.Slot((8, Diamonds), (11, Diamonds)); m.Hand(m.enemy, (8, Clubs), (13, Diamonds)); });
        Assert.Equal(new[] { "8 of Spades+10 of Spades", "8 of Diamonds+Jack of Diamonds", "8 of Clubs" }, add.Talon());

        // Every table's own log is checked, since each one gathered its bot's output.
        foreach (MiniTable m in new[] { lead, trumpFirst, suit, trump, both, take, add }) Assert.DoesNotContain("Exception:", m.log.ToString());
    }

    [Fact]
    public void ACardDrawnInTheBotsTurnLeavesThePlayersHandMarkedOutOfTurn()
    {
        // The bot's turn turns the player's playable marks off and shows the mark; a card coming in meanwhile keeps it so.
        var t = new MiniTable(Hearts, m => m.Hand(m.player, (6, Clubs), (9, Spades)));
        // The clock's output goes to the table's log until the finally block restores the console.
        TextWriter console = Console.Out;
        Console.SetOut(t.log);
        try
        {
            // The bot's turn is started through the clock's static instance, which Build's clock
            // component provides.
            GameplayTimeController.instance.EnemyStartedTurn();
            t.Hand(t.player, (7, Clubs));
            // Thirty frames of 1/30 s run one second of game time with the new card in hand.
            for (int i = 0; i < 30; i++) EngineLoop.Frame(1f / 30);
        }
        finally { Console.SetOut(console); }
        Assert.True(t.player.activePlayerMark.activeSelf);
        Assert.DoesNotContain("Exception:", t.log.ToString());
    }

    [Fact]
    public void AFailedDragKeepsTheSelectionAfterAnEarlierDragPlayedACard()
    {
        // The player beats the 9 of spades by dragging its 10 there, then the table comes back to its hand.
        var t = new MiniTable(Hearts, m => { m.Slot((9, Spades)); m.Hand(m.player, (10, Spades), (7, Diamonds)); });
        t.match.isPlayerAttacking = false;
        Transform ten = t.player.transform.GetChild(0);
        // With no steps, Input only sets the current card and runs one frame.
        t.Input(ten);
        // The drag ends over the talon, where the 10 of spades beats the 9 of spades.
        t.Input(ten, "StartDragingCards", "CardDraged");
        Transform slot = t.talon.transform.GetChild(0);
        while (slot.childCount > 0) slot.GetChild(0).SetParent(t.player.transform);
        // Selected by a tap and dragged onto the now empty table, the 10 is refused and stays selected.
        t.Input(ten, "CardClicked");
        t.Input(ten, "StartDragingCards", "CardDraged");
        // The refused drag must leave the tap's selection on.
        Assert.True(ten.GetComponent<CardInstanceHolder>().IsSelected());
        Assert.DoesNotContain("Exception:", t.log.ToString());
    }

    /// <summary>A match table built in the test process: the talon's slots, both hands, the match and the bot
    /// with their turn clock, as scene 4 wires them, without the art.</summary>
    sealed class MiniTable
    {
        public TalonControllerFakeGame talon;
        public MatchControllFakeGame match;
        public BotMoveDecisionMakerFakeGame bot;
        public HandHolder player, enemy;
        public readonly StringWriter log = new StringWriter();
        /// <summary>
        /// How many slots Slot has filled, and so the index of the next one.
        /// </summary>
        int slots;

        public MiniTable(int trump, Action<MiniTable> setup)
        {
            // Trump and the static flags are set before the scene is built. They are static, so
            // one table's values would otherwise carry over to the next.
            CardControllerScript.adutSuit = trump;
            MatchControllFakeGame.enemyClickedOnTake = MatchControllFakeGame.playerClickedOnTake = false;
            HandHolder.cardsAreInHand = false;
            TextWriter console = Console.Out;
            // The current scene builder is kept so the finally block can restore it even if
            // building throws.
            Func<int, bool> builder = EngineLoop.sceneBuilder;
            Console.SetOut(log);
            try
            {
                // The replacement ignores the scene index it gets: it builds the table, runs the
                // caller's setup and reports success.
                EngineLoop.sceneBuilder = i => { Build(); setup(this); return true; };
                EngineLoop.LoadSceneNow(90);
            }
            finally { Console.SetOut(console); EngineLoop.sceneBuilder = builder; }
        }

        /// <summary>The bot moves (attacking or defending) and the frames run until it is done.</summary>
        public static MiniTable BotMove(bool botAttacks, Action<MiniTable> setup)
        {
            // The setup runs first. The player then gets six low clubs, spades and diamonds, with
            // no hearts.
            var t = new MiniTable(Hearts, m => { setup(m); m.Hand(m.player, (6, Clubs), (7, Clubs), (9, Clubs), (6, Spades), (7, Spades), (6, Diamonds)); });
            // Bot and match flags are set as opposites, so both agree on who attacks.
            t.bot.botIsAttacking = botAttacks;
            t.match.isPlayerAttacking = !botAttacks;
            TextWriter console = Console.Out;
            Console.SetOut(t.log);
            try
            {
                t.bot.MakeDecision();
                // 450 frames of 1/30 s give the bot 15 seconds of game time to finish its move.
                for (int i = 0; i < 15 * 30; i++) EngineLoop.Frame(1f / 30);
            }
            finally { Console.SetOut(console); }
            return t;
        }

        void Build()
        {
            talon = Obj("Talon").AddComponent<TalonControllerFakeGame>();
            // Eight slots start inactive; Slot turns them on in order.
            for (int i = 0; i < 8; i++) Obj("Slot" + i, talon.transform).SetActive(false);
            player = NewHand("HandHolderPlayer");
            enemy = NewHand("HandHolderEnemy");
            match = Obj("MatchControllFakeGame").AddComponent<MatchControllFakeGame>();
            match.talonController = talon;
            match.playerHandHolder = player;
            match.enemyHandHolder = enemy;
            match.buttonPass = Obj("PassButton");
            match.buttonTake = Obj("TakeButton");
            match.buttonGive = Obj("GiveButton");
            match.dragingHandHolder = Obj("DragingHandHolder").AddComponent<DragingHandHolder>();
            match.dragingHandHolder.HudCamera = Obj("HudCamera").AddComponent<Camera>();
            match.dragingHandHolder.centerPoint = Obj("CenterPoint").transform;
            bot = Obj("BotMoveDecisionMakerFakeGame").AddComponent<BotMoveDecisionMakerFakeGame>();
            bot.talonController = talon;
            bot.botHandHolder = enemy;
            bot.playerHandHolder = player;
            GameplayTimeController clock = Obj("GameplayTimeController").AddComponent<GameplayTimeController>();
            clock.playerHandHolder = player;
            // Turn length and the game-over limit are both set to 1000.
            clock.turnLength = clock.maxTimeBeforeGameOver = 1000;
            clock.playerTimeHelper = Obj("PlayerTime").AddComponent<TimeProgressHelper>();
            clock.enemyTimeHelper = Obj("EnemyTime").AddComponent<TimeProgressHelper>();
            clock.playerTimeAlertAnimator = Obj("Alert").AddComponent<Animator>();
            foreach (TimeProgressHelper helper in new[] { clock.playerTimeHelper, clock.enemyTimeHelper })
            {
                // Each time helper gets an Image for its mask fill and its own transform as the
                // notch pivot.
                helper.maskFillImage = helper.gameObject.AddComponent<UnityEngine.UI.Image>();
                helper.notchPivot = helper.transform;
            }
        }

        static GameObject Obj(string name, Transform parent = null)
        {
            var g = new GameObject(name);
            if (parent != null) g.transform.SetParent(parent, false);
            return g;
        }

        HandHolder NewHand(string name)
        {
            HandHolder hand = Obj(name).AddComponent<HandHolder>();
            hand.isPlayerHand = false;
            hand.activePlayerMark = Obj("Mark");
            var curve = hand.bezier = Obj("Curve").AddComponent<Assets.Scripts.BezierCurvedParticlesFlow.ParticlesAnimatedBezierFlowController>();
            // All four curve points share the curve's own transform.
            curve.startPoint = curve.startHandle = curve.endHandle = curve.endPoint = curve.transform;
            return hand;
        }

        static Transform Card((int value, int suit) c, Transform parent)
        {
            GameObject card = Obj("CardInstance", parent);
            // Card tuples are value first, but SetParameters takes the suit first.
            card.AddComponent<CardInstanceHolder>().SetParameters(c.suit, c.value);
            card.AddComponent<BoxCollider>();
            card.AddComponent<Animator>();
            // Builds the nested Model, Glow and DefenceMarker objects under the card.
            Obj("DefenceMarker", Obj("Glow", Obj("Model", card.transform).transform).transform);
            return card.transform;
        }

        /// <summary>The next slot of the talon with its attacking card and, when given, the card that beat it.</summary>
        public void Slot(params (int value, int suit)[] cards)
        {
            // Only eight slots exist, so a ninth call finds no child at that index.
            Transform slot = talon.transform.GetChild(slots++);
            slot.gameObject.SetActive(true);
            foreach (var c in cards) Card(c, slot);
        }

        public void Hand(HandHolder hand, params (int value, int suit)[] cards) { foreach (var c in cards) Card(c, hand.transform); }

        /// <summary>The slots in use, each as its cards joined by "+".</summary>
        public string[] Talon()
        {
            // Inactive slots are skipped. Within a slot the attacking card comes first and the
            // card that beat it second.
            return Enumerable.Range(0, talon.transform.childCount).Select(i => talon.transform.GetChild(i)).Where(s => s.gameObject.activeSelf)
                .Select(s => string.Join("+", Enumerable.Range(0, s.childCount).Select(j => s.GetChild(j).GetComponent<CardInstanceHolder>().ReturnCard().toString()))).ToArray();
        }

        /// <summary>The match's handling of a press on the card: a tap (CardClicked) or a drag started and released
        /// over the talon (StartDragingCards, CardDraged).</summary>
        public void Input(Transform card, params string[] steps)
        {
            // If the private field were renamed, GetField would return null and SetValue would
            // throw.
            typeof(MatchControllFakeGame).GetField("currentCard", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(match, card);
            TextWriter console = Console.Out;
            Console.SetOut(log);
            try
            {
                if (steps.Length == 0) EngineLoop.Frame(1f / 30);
                foreach (string step in steps)
                    typeof(MatchControllFakeGame).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(match, step == "CardDraged" ? new object[] { "TalonCollider" } : new object[0]);
            }
            finally { Console.SetOut(console); }
        }

        /// <summary>Whether the match lets the player's selected hand cards (by index) go to the talon with a tap on it.</summary>
        public bool Played(params int[] cards)
        {
            // The indexes refer to the player hand's current child order, which changes as cards
            // leave it.
            typeof(MatchControllFakeGame).GetField("selectedCards", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(match, cards.Select(i => player.transform.GetChild(i)).ToList());
            TextWriter console = Console.Out;
            Console.SetOut(log);
            try
            {
                // The method is called with an empty string, and its bool result is returned.
                return (bool)typeof(MatchControllFakeGame).GetMethod("CheckIfClickOnTalonSuccessful", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(match, new object[] { "" });
            }
            finally { Console.SetOut(console); }
        }
    }

    /// <summary>Runs the script, then lets the game run until the player's first turn of the match.</summary>
    static Session UntilFirstTurn(Session s, string script = "")
    {
        s.SendScript(script);
        // At most 120 waits of half a second, 60 seconds of game time; if the line never appears,
        // the session is returned anyway.
        for (int i = 0; i < 120 && !s.log.Contains("PlayerStartedTurn"); i++) s.Send("wait 0.5");
        return s;
    }
}
