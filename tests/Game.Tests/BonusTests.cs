using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The lobby's bonuses, the lucky spin and level-ups (jobs 22-28, 30, 31). Time windows are reached
/// as a player's device reaches them: by moving the times the game saved in its PlayerPrefs.</summary>
public class BonusTests
{
    const string GuestLogin = "wait 10\ntap GuestButton\nwait 10\n";

    static string[] Shows(string output)
    {
        return output.Split("> show\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();
    }

    /// <summary>Edits the device's saved PlayerPrefs (the engine stand-in's prefs.json) between runs.</summary>
    static void Prefs(PlayerRun run, Action<JsonObject, JsonObject> edit)
    {
        string path = Path.Combine(run.data, "prefs.json");
        JsonNode prefs = JsonNode.Parse(File.ReadAllText(path));
        edit(prefs["int"].AsObject(), prefs["string"].AsObject());
        File.WriteAllText(path, prefs.ToJsonString());
    }

    /// <summary>A saved time (DateTime.ToBinary, as the game writes it) moved by some hours.</summary>
    static string Moved(JsonNode saved, double hours)
    {
        return DateTime.FromBinary(long.Parse((string)saved)).AddHours(hours).ToBinary().ToString();
    }

    static int Coins(PlayerRun run)
    {
        return (int)JsonNode.Parse(File.ReadAllText(Path.Combine(run.server, "playfab.json")))["accounts"][0]["currencies"]["CO"];
    }

    [Fact]
    public void FourHourBonusPaysThenWaitsForItsSavedTime()
    {
        var run = new PlayerRun();
        string output = run.Run(GuestLogin + "tap FourHoursBonusButton\nwait 1\nshow\ntap CollectButton\nwait 3\nshow\ntap CollectButton\nquit\n");
        string[] shows = Shows(output);
        Assert.Contains("FourHoursBonusDialog/Holder/Content/Amount: 500", shows[0]);
        Assert.Contains("TopBar/CoinsAmount: 1500", shows[1]);
        Assert.Contains("MainScreen/FourHoursBonus/Widget/Timer/Time: 03:59:5", shows[1]);
        Assert.Contains("FourHoursBonusDialog/Holder/Content/Bonus/Timer/Time: 03:59:5", shows[1]);
        Assert.Contains("not found: CollectButton", output);

        output = run.Run(GuestLogin + "show\nquit\n");
        Assert.Contains("FourHoursBonus/Widget/Timer/Label: Next bonus in", Shows(output)[0]);
        Assert.DoesNotContain("FourHoursBonusButton", Shows(output)[0]);

        Prefs(run, (ints, strings) => strings["FourHoursCollectionTime"] = Moved(strings["FourHoursCollectionTime"], -4.1));
        output = run.Run(GuestLogin + "tap FourHoursBonusButton\nwait 1\ntap CollectButton\nwait 2\nquit\n");
        Assert.Contains("bonus collected", output);
        Assert.Equal(2000, Coins(run));
        Assert.DoesNotContain("Exception:", output);
    }

    /// <summary>A day after day 1 was collected, day 2 is offered.</summary>
    [Fact]
    public void DailyBonusOffersTheNextDayOnceDayOneIsCollected()
    {
        var run = new PlayerRun();
        string output = run.Run(GuestLogin + "tap DailyBonusButton\nwait 1\nshow\ntap CollectDayButton\nwait 1\nshow\nquit\n");
        string[] shows = Shows(output);
        Assert.Contains("DailyBonusDialog/Holder/Content/Day1/Active/CollectDayButton/Label: Collect", shows[0]);
        Assert.Contains("DailyBonusDialog/Holder/Content/Day1/Collected/Label: Collected", shows[1]);

        Prefs(run, (ints, strings) => strings["dailyBonusTime"] = Moved(strings["dailyBonusTime"], -25));
        output = run.Run(GuestLogin + "tap DailyBonusButton\nwait 1\nshow\ntap CollectDayButton\nwait 1\nquit\n");
        string day2 = Shows(output)[0];
        Assert.Contains("DailyBonusDialog/Holder/Content/Day2/Active/CollectDayButton/Label: Collect", day2);
        Assert.Contains("DailyBonusDialog/Holder/Content/Day1/Collected/Label: Collected", day2);
        Assert.DoesNotContain("Day1/Active", day2);
        Assert.Contains("collected reward for active day: 2", output);
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void QuestsWelcomeBackAndSpecialOfferFollowTheirSavedTimes()
    {
        var run = new PlayerRun();
        string output = run.Run(GuestLogin + "show\nquit\n");
        Assert.Contains("dodaje novi quest prvi put", output);
        Assert.Contains("MainScreen/DailyQuestButton/Label: Quests", Shows(output)[0]);
        Assert.DoesNotContain("SpecialOfferButton", Shows(output)[0]);

        // "Play again" after a match starts the offer; it shows from then on while its 24 hours last.
        using (var s = new Session(run))
        {
            List<string> lobby = PlayFromTheLobby(s, end => true, "PlayAgainButton");
            Assert.Contains("nikad nije bio aktivan, upali ga", s.log);
            Assert.Contains("  LobbyCanvas/TopBar/ShopSection/NotificationIcon/SpecialOfferButton/Label: Special offer", lobby);
        }

        // Four days away and a quest due.
        Prefs(run, (ints, strings) =>
        {
            strings["FirstEntryTime"] = Moved(strings["FirstEntryTime"], -96);
            strings["lastQuestAddedTime"] = Moved(strings["lastQuestAddedTime"], -25);
        });
        int coins = Coins(run);
        output = run.Run(GuestLogin + "show\ntap CollectButton\nwait 3\ntap SpecialOfferButton\nwait 1\ntap OpenShopButton\nwait 1\nshow\nquit\n");
        string[] shows = Shows(output);
        Assert.Contains("dodaje novi quest jer je proslo 24 sata", output);
        Assert.Contains("jos je aktivan", output);
        Assert.Contains("WelcomeBackDialog/Holder/Content/Reward: +2000", shows[0]);
        Assert.Contains("TopBar/ShopSection/NotificationIcon/SpecialOfferButton/Label: Special offer", shows[0]);
        Assert.Contains("ShopDialog/Holder/Content/DiamondsSection/SpecialOffer/Title: Special offer", shows[1]);
        Assert.Contains("TopBar/CoinsAmount: " + (coins + 2000), shows[1]);
        Assert.Equal(coins + 2000, Coins(run));

        // A day later the offer has run out and is banned; the third quest is the last one.
        Prefs(run, (ints, strings) =>
        {
            strings["specialOfferStartPrefsKey"] = Moved(strings["specialOfferStartPrefsKey"], -25);
            strings["lastQuestAddedTime"] = Moved(strings["lastQuestAddedTime"], -25);
        });
        output = run.Run(GuestLogin + "show\nquit\n");
        Assert.Contains("\nistekao\n", output);
        Assert.DoesNotContain("SpecialOfferButton", Shows(output)[0]);
        Assert.DoesNotContain("WelcomeBackDialog", Shows(output)[0]);
        Prefs(run, (ints, strings) =>
        {
            Assert.Equal(3, (int)ints["activeQuests"]);
            Assert.True(strings.ContainsKey("specialOfferBanPrefsKey"));
            strings["lastQuestAddedTime"] = Moved(strings["lastQuestAddedTime"], -25);
        });
        output = run.Run(GuestLogin + "quit\n");
        Assert.DoesNotContain("dodaje novi quest", output);
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void ShortPlayerGetsTheMissingCoinsForAVideo()
    {
        var run = new PlayerRun();
        run.Run(GuestLogin + "quit\n");
        string path = Path.Combine(run.server, "playfab.json");
        JsonNode state = JsonNode.Parse(File.ReadAllText(path));
        state["accounts"][0]["currencies"]["CO"] = 2000;
        File.WriteAllText(path, state.ToJsonString());
        string output = run.Run(GuestLogin + "tap RoomButton4\nwait 1\ntap PlayButton\nwait 1\ntap CloseButton\nwait 1\nshow\ntap WatchButton\nwait 3\nshow\nquit\n");
        string[] shows = Shows(output);
        Assert.Contains("WatchPromotionDialog/Holder/Content/Subtitle: Get 500 coins for watching a video.", shows[0]);
        Assert.Contains("VideoAdWatched: video_promotion", output);
        Assert.Contains("PreGameplayDialog/Holder/Content/Entry: 2500", shows[1]);
        Assert.Contains("BalanceOverlay/CoinsAmount: 2500", shows[1]);
        Assert.Equal(2500, Coins(run));
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void LuckySpinPaysTheSliceUnderThePointer()
    {
        var run = new PlayerRun();
        string output = run.Run(GuestLogin + "tap LuckySpinButton\nwait 1\ntap WatchButton\nwait 4\ntap StopButton\nwait 15\nshow\ntap CollectButton\nwait 5\nshow\nquit\n");
        string[] shows = Shows(output);
        Assert.Contains("VideoAdWatched: spin_main", output);
        Assert.Contains("WheelDidStop", output);
        Assert.Contains("WheelScreen/SpinTheWheel/CollectButton/Label: Collect", shows[0]);
        string field = Regex.Match(output, "polje na koje je stao je: (\\d+)").Groups[1].Value;
        int amount = int.Parse(Regex.Match(shows[0], "SpinTheWheel/WheelParent/Wheel/Slice" + field + "/Amount: (\\d+)").Groups[1].Value);
        Assert.InRange(amount, 50, 490);
        Assert.Contains("TopBar/CoinsAmount: " + (1000 + amount), shows[1]);
        Assert.Contains("SpinTheWheel/CloseButton/Label: Close", shows[1]);
        Assert.Equal(1000 + amount, Coins(run));
        Assert.DoesNotContain("Exception:", output);
    }
    /// <summary>The four-hour bonus, the daily bonus and the special offer against the internet clock
    /// (CustomTimeController), moved as time passes; private checks are reached by SendMessage, as the engine does.</summary>
    [Fact]
    public void TimeWindowsOfTheFourHourDailyAndSpecialOfferBonuses()
    {
        Environment.SetEnvironmentVariable("PLAYER_DATA", PlayerRun.NewFolder("data"));
        PlayerPrefs.DeleteAll();
        DateTime start = new DateTime(2026, 3, 10, 12, 0, 0, DateTimeKind.Utc);
        var objects = new List<GameObject> { new GameObject("CustomTimeController"), new GameObject("PricesController") };
        objects[0].SetActive(false);
        CustomTimeController.instance = objects[0].AddComponent<CustomTimeController>();
        CustomTimeController.connected = CustomTimeController.timeSetFromInternet = true;
        void At(double hours) { CustomTimeController.instance.dateTimeNowWhenStarted = start.AddHours(hours); }
        At(0);
        PricesController prices = objects[1].AddComponent<PricesController>();
        prices.activePriceRangeSettings = ScriptableObject.CreateInstance<PricesSettingsSO>();
        JsonUtility.FromJsonOverwrite("{\"fourHoursReward\":500}", prices.activePriceRangeSettings);
        try
        {
            GameObject bonus = new GameObject("FourHoursBonus");
            objects.Add(bonus);
            bonus.SetActive(false);
            HoursBonusController hours = bonus.AddComponent<HoursBonusController>();
            hours.bonusAmountText = bonus.AddComponent<UnityEngine.UI.Text>();
            hours.timeRemainingText = new GameObject("Time").AddComponent<UnityEngine.UI.Text>();
            hours.timeRemainingTextCoins = new GameObject("TimeCoins").AddComponent<UnityEngine.UI.Text>();
            foreach (string part in new[] { "bonusObject", "collectObject", "timeObject", "bonusObjectCoins", "collectObjectCoins", "timeObjectCoins" })
            {
                var g = new GameObject(part);
                g.transform.SetParent(bonus.transform);
                typeof(HoursBonusController).GetField(part).SetValue(hours, g);
            }
            bonus.SetActive(true);
            hours.SendMessage("CheckBonus");
            Assert.True(HoursBonusController.fourHoursBonusCollectActive);
            PlayerPrefs.SetString("FourHoursCollectionTime", start.AddHours(4).ToBinary().ToString());
            bonus.SetActive(false);
            bonus.SetActive(true);
            At(3.5);
            hours.SendMessage("CheckBonus");
            Assert.False(HoursBonusController.fourHoursBonusCollectActive);
            Assert.Equal("30:00", hours.timeRemainingText.text);
            Assert.True(hours.timeObject.activeSelf && !hours.collectObject.activeSelf);
            At(4.01);
            hours.SendMessage("CheckBonus");
            Assert.True(HoursBonusController.fourHoursBonusCollectActive && hours.collectObject.activeSelf);

            At(0);
            objects.Add(new GameObject("DailyRewardController"));
            DailyRewardController daily = objects.Last().AddComponent<DailyRewardController>();
            Assert.True(DailyRewardController.showDailyDialog);
            Assert.Equal(1, DailyRewardController.activeDay);
            PlayerPrefs.SetInt("dailyBonusLastDayCollected", 1);
            daily.DayAddedToBank(1);
            foreach (var (hoursLater, shown, day) in new[] { (23.0, false, 1), (25.0, true, 2), (49.0, true, 3) })
            {
                At(hoursLater);
                daily.SendMessage("CheckTimeAndTurnBonusOn");
                Assert.Equal((shown, day), (DailyRewardController.showDailyDialog, DailyRewardController.activeDay));
            }
            daily.RewardCollected();
            At(72);
            daily.SendMessage("CheckTimeAndTurnBonusOn");
            Assert.False(DailyRewardController.showDailyDialog);
            At(73.5);
            daily.SendMessage("CheckTimeAndTurnBonusOn");
            Assert.True(DailyRewardController.showDailyDialog);
            Assert.Equal(1, DailyRewardController.activeDay);

            At(0);
            objects.Add(new GameObject("SpecialOfferController"));
            SpecialOfferController offer = objects.Last().AddComponent<SpecialOfferController>();
            Assert.False(Constants.specialOfferActive);
            foreach (var (hoursLater, active) in new[] { (0.0, true), (23.9, true), (24.1, false), (71.9, false), (72.2, true) })
            {
                At(hoursLater);
                offer.CheckSpecialEventFromOutside();
                Assert.Equal(active, Constants.specialOfferActive);
            }
            Assert.InRange(offer.timeTillEnd.TotalHours, 23.9, 24);
        }
        finally
        {
            foreach (GameObject g in objects) UnityEngine.Object.DestroyImmediate(g);
            CustomTimeController.instance = null;
            PricesController.instance = null;
            CustomTimeController.connected = CustomTimeController.timeSetFromInternet = false;
            Constants.specialOfferActive = false;
        }
    }

    /// <summary>A run of the start command by command: each answer is what the program printed for it.</summary>
    sealed class Session : IDisposable
    {
        readonly Process process;
        public readonly List<string> log = new List<string>();
        int sync;

        public Session(PlayerRun run) { process = run.Start(); }

        public string Output { get { return string.Join("\n", log); } }

        public List<string> Send(string command)
        {
            process.StandardInput.Write(command + "\n#sync" + ++sync + "\n");
            process.StandardInput.Flush();
            var lines = new List<string>();
            for (string line; (line = process.StandardOutput.ReadLine()) != null && line != "> #sync" + sync;) lines.Add(line);
            log.AddRange(lines);
            return lines;
        }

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
    static int Value(string card) { string v = card.Split(' ')[0]; int i = Array.IndexOf(faces, v); return i >= 0 ? 11 + i : int.Parse(v); }
    static string Suit(string card) { return card.Substring(card.LastIndexOf(' ') + 1); }

    /// <summary>Plays the match against the bot by taps, as a user reading the table would: it leads its lowest
    /// card, beats the first unbeaten card with its lowest card that beats it or takes, adds a card of a value
    /// on the table or passes, and gives once the bot has taken. Returns how the match ended.</summary>
    static string PlayMatch(Session s)
    {
        string[] ends = { "Celebrate", "Moan", "Draw??" };
        int mark = 0;
        for (int step = 0; step < 400; step++)
        {
            string end = ends.FirstOrDefault(s.log.Contains);
            if (end != null) return end;
            if (s.log.LastOrDefault(l => l == "PlayerStartedTurn" || l == "EnemyStartedTurn") != "PlayerStartedTurn") { s.Send("wait 0.5"); continue; }
            List<string> show = s.Send("show"), since = s.log.Skip(mark).ToList();
            mark = s.log.Count;
            List<string> hand = show.Select(l => Regex.Match(l, "^  Table/HandHolderPlayer/CardInstance(.+)/Face")).Where(m => m.Success).Select(m => m.Groups[1].Value).ToList();
            var slots = show.Select(l => Regex.Match(l, "^  Table/TalonCollider/Talon/(Slot\\d+)/CardInstance(.+)/Face")).Where(m => m.Success)
                .GroupBy(m => m.Groups[1].Value, m => m.Groups[2].Value).Select(g => g.ToList()).ToList();
            string trump = show.Select(l => Regex.Match(l, "^  Table/TrumpIcons/Trump(\\w+):")).First(m => m.Success).Groups[1].Value;
            int enemyCards = show.Count(l => l.StartsWith("  Table/HandHolderEnemy/"));
            int Rank(string c) { return (Suit(c) == trump ? 100 : 0) + Value(c); }
            List<string> open = slots.Where(g => g.Count == 1).Select(g => g[0]).ToList();
            if (hand.Count == 0) s.Send("wait 0.5");
            else if (slots.Count == 0)
            {
                string lead = hand.OrderBy(Rank).First();
                foreach (string card in hand.Where(c => Value(c) == Value(lead) && (Suit(c) != trump || Suit(lead) == trump)).Take(enemyCards)) s.Send("tap CardInstance" + card);
                s.Send("tap TalonCollider");
            }
            else if (since.Contains("ukljuci give dugme") || (open.Count > 0 && since.Any(l => l.Contains("Bot se brani---klik na take")))) s.Send("tap GiveButton");
            else if (open.Count > 0)
            {
                string beat = hand.Where(c => Suit(c) == Suit(open[0]) ? Value(c) > Value(open[0]) : Suit(c) == trump).OrderBy(Rank).FirstOrDefault();
                if (beat == null) s.Send("tap TakeButton");
                else { s.Send("tap CardInstance" + beat); s.Send("tap CardInstance" + open[0]); }
            }
            else
            {
                string add = hand.FirstOrDefault(c => Suit(c) != trump && slots.SelectMany(g => g).Any(o => Value(o) == Value(c)));
                if (add == null || enemyCards == 0) s.Send("tap PassButton");
                else { s.Send("tap CardInstance" + add); s.Send("tap TalonCollider"); }
            }
        }
        return null;
    }

    /// <summary>Logs in, enters room 1 and plays matches from the lobby until one ends as `until` says, leaving each
    /// by the `exit` button of the result screen; returns what the lobby shows then.</summary>
    static List<string> PlayFromTheLobby(Session s, Func<string, bool> until, string exit = "ExitButton")
    {
        foreach (string command in GuestLogin.Split('\n', StringSplitOptions.RemoveEmptyEntries)) s.Send(command);
        for (int match = 0; match < 4; match++)
        {
            foreach (string command in new[] { "tap RoomButton1", "wait 1", "tap PlayButton", "wait 25" }) s.Send(command);
            int from = s.log.Count;
            string end = PlayMatch(s);
            foreach (string command in new[] { "wait 12", "tap " + exit, "wait 10" }) s.Send(command);
            Assert.Contains("prikazuje main ekran", s.log.Skip(from));
            if (until(end)) break;
        }
        return s.Send("show");
    }

    [Fact]
    public void GamesPlayedChallengePaysOnceTheTargetIsWon()
    {
        var run = new PlayerRun();
        run.Run(GuestLogin + "quit\n");
        // Friday and Saturday (by the internet clock) ask 5 then 10 wins, other days 3 then 5.
        bool weekend = false;
        Prefs(run, (ints, strings) =>
        {
            DayOfWeek today = DateTime.FromBinary(long.Parse((string)strings["FirstEntryTime"])).DayOfWeek;
            weekend = today == DayOfWeek.Friday || today == DayOfWeek.Saturday;
            strings["GamesPlayedEndTime"] = Moved(strings["FirstEntryTime"], 12);
            ints["numberOfPlayedGames"] = (weekend ? 5 : 3) - 1;
        });
        int target = weekend ? 5 : 3;
        using (var s = new Session(run))
        {
            List<string> lobby = PlayFromTheLobby(s, end => end == "Celebrate");
            Assert.Contains("Increase games won bonus", s.log);
            Assert.Contains("  LobbyCanvas/Screens/MainScreen/GamesPlayedBonusController/Progress: " + target + "/" + target, lobby);
            int coins = Coins(run);
            s.Send("tap GamesPlayedCollectButton");
            s.Send("wait 3");
            Assert.Equal(coins + 500, Coins(run));
            Assert.Contains("  LobbyCanvas/Screens/MainScreen/GamesPlayedBonusController/Progress: 0/" + (weekend ? 10 : 5), s.Send("show"));
            Assert.DoesNotContain("Exception:", s.Output);
        }
    }

    /// <summary>Level 1 needs 200 XP; a room 1 match pays about 150, so from 190 it levels up to 2, pays the
    /// level's 400 coins and shows the level-up on the result screen.</summary>
    [Fact]
    public void MatchXpLevelsUpAndPaysTheLevelsPrize()
    {
        var run = new PlayerRun();
        run.Run(GuestLogin + "quit\n");
        string path = Path.Combine(run.server, "playfab.json");
        JsonNode state = JsonNode.Parse(File.ReadAllText(path));
        state["accounts"][0]["userData"] = new JsonObject { ["playerLevel"] = "1", ["playerXP"] = "190" };
        File.WriteAllText(path, state.ToJsonString());
        using (var s = new Session(run))
        {
            foreach (string command in GuestLogin.Split('\n', StringSplitOptions.RemoveEmptyEntries)) s.Send(command);
            foreach (string command in new[] { "tap RoomButton1", "wait 1", "tap PlayButton", "wait 25" }) s.Send(command);
            PlayMatch(s);
            s.Send("wait 12");
            List<string> result = s.Send("show");
            Assert.Contains("level up: 2", s.log);
            Assert.Contains("  Canvas/WinLose/Panel/WinLoseDialog/Dialog/LevelUp: Level up!", result);
            Assert.Contains("Android: LogEarnCurrency(coins, 400)", s.log);
            foreach (string command in new[] { "tap ExitButton", "wait 10", "tap ProfileButton", "wait 1" }) s.Send(command);
            List<string> profile = s.Send("show");
            Assert.Contains(profile, l => l.EndsWith("/Level: 2"));
            Assert.Contains(profile, l => Regex.IsMatch(l, "/Xp: \\d+/250$"));
            Assert.DoesNotContain("Exception:", s.Output);
        }
    }
}
