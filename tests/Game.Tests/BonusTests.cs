/*
 * Drives the lobby's bonus features end to end through PlayerRun scripts and Session, and in one
 * test directly on components. Time windows are crossed between runs by rewriting saved times
 * through EditPrefs, with Moved shifting a ToBinary string by some hours, and the next run reads
 * the shifted value. Checks read the "show" dumps split by Shows, the game's log output, and the
 * saved coins and prefs. The component test instead sets the clock's time directly, calls private
 * checks by SendMessage, and restores static state in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static MatchPlayer;
using static Scripts;

/// <summary>The lobby's bonuses, the lucky spin and level-ups (jobs 22-28, 30, 31). Time windows are reached
/// as a player's device reaches them: by moving the times the game saved in its PlayerPrefs.</summary>
public class BonusTests
{
    /// <summary>A saved time (DateTime.ToBinary, as the game writes it) moved by some hours.</summary>
    static string Moved(JsonNode saved, double hours)
    {
        // Parses the saved string as the long from ToBinary, shifts it and encodes it again; for
        // example, -4.1 moves a saved time 4 hours 6 minutes earlier.
        return DateTime.FromBinary(long.Parse((string)saved)).AddHours(hours).ToBinary().ToString();
    }

    [Fact]
    public void FourHourBonusPaysThenWaitsForItsSavedTime()
    {
        var run = new PlayerRun();
        // The second Collect tap comes after the dialog should be gone, so it is expected to fail
        // with "not found".
        string output = run.Run(GuestLogin + "tap FourHoursBonusButton\nwait 1\nshow\ntap CollectButton\nwait 3\nshow\ntap CollectButton\nquit\n");
        string[] shows = Shows(output);
        Assert.Contains("FourHoursBonusDialog/Holder/Content/Amount: 500", shows[0]);
        // 1500 is the 1000 starting coins plus the 500 bonus.
        Assert.Contains("TopBar/CoinsAmount: 1500", shows[1]);
        // Matching only up to "03:59:5" allows for the seconds that pass between collecting and
        // the dump.
        Assert.Contains("MainScreen/FourHoursBonus/Widget/Timer/Time: 03:59:5", shows[1]);
        Assert.Contains("FourHoursBonusDialog/Holder/Content/Bonus/Timer/Time: 03:59:5", shows[1]);
        Assert.Contains("not found: CollectButton", output);

        // A new run with the saved time untouched shows the wait and offers no button.
        output = run.Run(GuestLogin + "show\nquit\n");
        Assert.Contains("FourHoursBonus/Widget/Timer/Label: Next bonus in", Shows(output)[0]);
        Assert.DoesNotContain("FourHoursBonusButton", Shows(output)[0]);

        // Moving the saved time 4.1 hours back puts it in the past, so the next run pays again:
        // 1500 + 500 = 2000.
        run.EditPrefs((ints, strings) => strings["FourHoursCollectionTime"] = Moved(strings["FourHoursCollectionTime"], -4.1));
        output = run.Run(GuestLogin + "tap FourHoursBonusButton\nwait 1\ntap CollectButton\nwait 2\nquit\n");
        Assert.Contains("bonus collected", output);
        Assert.Equal(2000, run.Coins());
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

        // Moving dailyBonusTime 25 hours back passes the daily wait, so day 2 is offered while day
        // 1 still shows as collected.
        run.EditPrefs((ints, strings) => strings["dailyBonusTime"] = Moved(strings["dailyBonusTime"], -25));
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
        // On a fresh run the quests button is shown and the special offer button is not.
        string output = run.Run(GuestLogin + "show\nquit\n");
        Assert.Contains("dodaje novi quest prvi put", output);
        Assert.Contains("MainScreen/DailyQuestButton/Label: Quests", Shows(output)[0]);
        Assert.DoesNotContain("SpecialOfferButton", Shows(output)[0]);

        // "Play again" after a match starts the offer; it shows from then on while its 24 hours last.
        using (var s = new Session(run))
        {
            // The predicate accepts every ending, and the match is left through PlayAgainButton.
            PlayFromTheLobby(s, end => true, "PlayAgainButton");
            List<string> lobby = s.Send("show");
            Assert.Contains("nikad nije bio aktivan, upali ga", s.log);
            // Lines returned by Send keep their two-space indent, so the whole line is compared.
            Assert.Contains("  LobbyCanvas/TopBar/ShopSection/NotificationIcon/SpecialOfferButton/Label: Special offer", lobby);
        }

        // Four days away and a quest due.
        run.EditPrefs((ints, strings) =>
        {
            // 96 hours back puts the first entry four days earlier, which is expected to bring the
            // 2000-coin welcome back reward; 25 hours back on lastQuestAddedTime makes a new quest
            // due.
            strings["FirstEntryTime"] = Moved(strings["FirstEntryTime"], -96);
            strings["lastQuestAddedTime"] = Moved(strings["lastQuestAddedTime"], -25);
        });
        int coins = run.Coins();
        // Collects the welcome reward, then follows the special offer into the shop for the second
        // dump.
        output = run.Run(GuestLogin + "show\ntap CollectButton\nwait 3\ntap SpecialOfferButton\nwait 1\ntap OpenShopButton\nwait 1\nshow\nquit\n");
        string[] shows = Shows(output);
        Assert.Contains("dodaje novi quest jer je proslo 24 sata", output);
        Assert.Contains("jos je aktivan", output);
        Assert.Contains("WelcomeBackDialog/Holder/Content/Reward: +2000", shows[0]);
        Assert.Contains("TopBar/ShopSection/NotificationIcon/SpecialOfferButton/Label: Special offer", shows[0]);
        Assert.Contains("ShopDialog/Holder/Content/DiamondsSection/SpecialOffer/Title: Special offer", shows[1]);
        // Coins are read before the run, so the check is relative: whatever the earlier match
        // left, plus 2000.
        Assert.Contains("TopBar/CoinsAmount: " + (coins + 2000), shows[1]);
        Assert.Equal(coins + 2000, run.Coins());

        // A day later the offer has run out and is banned; the third quest is the last one.
        run.EditPrefs((ints, strings) =>
        {
            // Moving the offer start 25 hours back passes its 24-hour life; the offer is expected
            // to end and a ban key to be saved.
            strings["specialOfferStartPrefsKey"] = Moved(strings["specialOfferStartPrefsKey"], -25);
            strings["lastQuestAddedTime"] = Moved(strings["lastQuestAddedTime"], -25);
        });
        output = run.Run(GuestLogin + "show\nquit\n");
        Assert.Contains("\nistekao\n", output);
        Assert.DoesNotContain("SpecialOfferButton", Shows(output)[0]);
        Assert.DoesNotContain("WelcomeBackDialog", Shows(output)[0]);
        // The callback reads as well as writes: it checks the saved quest count and ban key before
        // moving the quest time again.
        run.EditPrefs((ints, strings) =>
        {
            Assert.Equal(3, (int)ints["activeQuests"]);
            Assert.True(strings.ContainsKey("specialOfferBanPrefsKey"));
            strings["lastQuestAddedTime"] = Moved(strings["lastQuestAddedTime"], -25);
        });
        // With three quests the button comes back after the connection does.
        output = run.Run(GuestLogin + "net off\nwait 8\nnet on\nwait 20\ntap DailyQuestButton\nwait 1\nshow\nquit\n");
        Assert.Contains("DisconnectedFromInternet", output);
        // "dodaje novi quest" is the shared start of both quest log lines seen earlier, so neither
        // may appear.
        Assert.DoesNotContain("dodaje novi quest", output);
        Assert.Contains("DailyQuestDialog/Holder/Content/Title: Daily quest", Shows(output)[0]);
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void ShortPlayerGetsTheMissingCoinsForAVideo()
    {
        // The account starts at 2000 coins and the room 4 entry is 2500, so the video offers 2500
        // - 2000 = 500.
        PlayerRun run = PlayerRun.GuestLoggedInOnce();
        run.EditAccount(account => account["currencies"]["CO"] = 2000);
        string output = run.Run(GuestLogin + "tap RoomButton4\nwait 1\ntap PlayButton\nwait 1\ntap CloseButton\nwait 1\nshow\ntap WatchButton\nwait 3\nshow\nquit\n");
        string[] shows = Shows(output);
        Assert.Contains("WatchPromotionDialog/Holder/Content/Subtitle: Get 500 coins for watching a video.", shows[0]);
        Assert.Contains("VideoAdWatched: video_promotion", output);
        Assert.Contains("PreGameplayDialog/Holder/Content/Entry: 2500", shows[1]);
        Assert.Contains("BalanceOverlay/CoinsAmount: 2500", shows[1]);
        Assert.Equal(2500, run.Coins());
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void LuckySpinPaysTheSliceUnderThePointer()
    {
        var run = new PlayerRun();
        // "wait 15" after Stop gives the wheel time to come to rest before the dump.
        string output = run.Run(GuestLogin + "tap LuckySpinButton\nwait 1\ntap WatchButton\nwait 4\ntap StopButton\nwait 15\nshow\ntap CollectButton\nwait 5\nshow\nquit\n");
        string[] shows = Shows(output);
        Assert.Contains("VideoAdWatched: spin_main", output);
        Assert.Contains("WheelDidStop", output);
        Assert.Contains("WheelScreen/SpinTheWheel/CollectButton/Label: Collect", shows[0]);
        // The logged slice index picks which Slice label to read, so the test holds wherever the
        // wheel stops.
        string field = Regex.Match(output, "polje na koje je stao je: (\\d+)").Groups[1].Value;
        int amount = int.Parse(Regex.Match(shows[0], "SpinTheWheel/WheelParent/Wheel/Slice" + field + "/Amount: (\\d+)").Groups[1].Value);
        // 50 to 490 is the range the test accepts for a slice amount.
        Assert.InRange(amount, 50, 490);
        // Coins are the 1000 start plus the slice, for example 1000 + 120 = 1120.
        Assert.Contains("TopBar/CoinsAmount: " + (1000 + amount), shows[1]);
        Assert.Contains("SpinTheWheel/CloseButton/Label: Close", shows[1]);
        Assert.Equal(1000 + amount, run.Coins());
        Assert.DoesNotContain("Exception:", output);
    }
    /// <summary>The four-hour bonus, the daily bonus and the special offer against the internet clock
    /// (CustomTimeController), moved as time passes; private checks are reached by SendMessage, as the engine does.</summary>
    [Fact]
    public void TimeWindowsOfTheFourHourDailyAndSpecialOfferBonuses()
    {
        // A fresh data folder and cleared PlayerPrefs mean no saved time from another test is
        // read.
        Environment.SetEnvironmentVariable("PLAYER_DATA", PlayerRun.NewFolder("data"));
        PlayerPrefs.DeleteAll();
        DateTime start = new DateTime(2026, 3, 10, 12, 0, 0, DateTimeKind.Utc);
        var objects = new List<GameObject> { new GameObject("CustomTimeController"), new GameObject("PricesController") };
        // The clock's object is never activated, so Unity runs none of its callbacks; the test
        // sets instance and the static flags itself.
        objects[0].SetActive(false);
        CustomTimeController.instance = objects[0].AddComponent<CustomTimeController>();
        CustomTimeController.connected = CustomTimeController.timeSetFromInternet = true;
        // Each call moves the clock's dateTimeNowWhenStarted, which the checks below are expected
        // to use as the current time.
        void At(double hours) { CustomTimeController.instance.dateTimeNowWhenStarted = start.AddHours(hours); }
        At(0);
        PricesController prices = objects[1].AddComponent<PricesController>();
        prices.activePriceRangeSettings = ScriptableObject.CreateInstance<PricesSettingsSO>();
        // Only fourHoursReward is set on the price settings; the other values keep their defaults.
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
            // The six display objects are public fields set by reflection by name, each parented
            // to the bonus so it is destroyed with it.
            foreach (string part in new[] { "bonusObject", "collectObject", "timeObject", "bonusObjectCoins", "collectObjectCoins", "timeObjectCoins" })
            {
                var g = new GameObject(part);
                g.transform.SetParent(bonus.transform);
                typeof(HoursBonusController).GetField(part).SetValue(hours, g);
            }
            bonus.SetActive(true);
            // With no saved collection time, the bonus is expected to be collectable at once.
            hours.SendMessage("CheckBonus");
            Assert.True(HoursBonusController.fourHoursBonusCollectActive);
            // Saves a collection time 4 hours on, then toggles the object off and on so its
            // enable-time handling runs again with that value.
            PlayerPrefs.SetString("FourHoursCollectionTime", start.AddHours(4).ToBinary().ToString());
            bonus.SetActive(false);
            bonus.SetActive(true);
            // At 3.5 hours the saved 4-hour time is 30 minutes away, hence "30:00", with the timer
            // shown instead of collect.
            At(3.5);
            hours.SendMessage("CheckBonus");
            Assert.False(HoursBonusController.fourHoursBonusCollectActive);
            Assert.Equal("30:00", hours.timeRemainingText.text);
            Assert.True(hours.timeObject.activeSelf && !hours.collectObject.activeSelf);
            // 4.01 hours is just past the saved time, so collect is expected again.
            At(4.01);
            hours.SendMessage("CheckBonus");
            Assert.True(HoursBonusController.fourHoursBonusCollectActive && hours.collectObject.activeSelf);
            // Destroyed while the clock lives on, as by a scene load, the bonus no longer answers it.
            UnityEngine.Object.DestroyImmediate(bonus);
            // The key is deleted first: if the destroyed bonus still answered the event and
            // rewrote it, HasKey would be true.
            PlayerPrefs.DeleteKey("FourHoursCollectionTime");
            CustomTimeController.instance.TimeFetchedFromInternet.Invoke();
            Assert.False(PlayerPrefs.HasKey("FourHoursCollectionTime"));

            // Back to hour 0; a new DailyRewardController with no saved day offers day 1.
            At(0);
            objects.Add(new GameObject("DailyRewardController"));
            DailyRewardController daily = objects.Last().AddComponent<DailyRewardController>();
            Assert.True(DailyRewardController.showDailyDialog);
            Assert.Equal(1, DailyRewardController.activeDay);
            PlayerPrefs.SetInt("dailyBonusLastDayCollected", 1);
            daily.DayAddedToBank(1);
            // Each row is hours after day 1 was banked, whether the dialog shows, and the day
            // offered: 23 is too early, 25 offers day 2, and 49 offers day 3.
            foreach (var (hoursLater, shown, day) in new[] { (23.0, false, 1), (25.0, true, 2), (49.0, true, 3) })
            {
                At(hoursLater);
                daily.SendMessage("CheckTimeAndTurnBonusOn");
                Assert.Equal((shown, day), (DailyRewardController.showDailyDialog, DailyRewardController.activeDay));
            }
            // Counted from collecting at hour 49: 72 is 23 hours on and still closed, while 73.5
            // is 24.5 hours on and open, with the day back to 1.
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
            // A new offer controller is expected to stay inactive until it is first checked.
            Assert.False(Constants.specialOfferActive);
            // Each row is hours from start and whether the offer is active: on for its first 24
            // hours, off through 71.9, and on again at 72.2.
            foreach (var (hoursLater, active) in new[] { (0.0, true), (23.9, true), (24.1, false), (71.9, false), (72.2, true) })
            {
                At(hoursLater);
                offer.CheckSpecialEventFromOutside();
                Assert.Equal(active, Constants.specialOfferActive);
            }
            // Having restarted at 72.2 hours, the offer has close to 24 hours left.
            Assert.InRange(offer.timeTillEnd.TotalHours, 23.9, 24);
        }
        finally
        {
            // Cleanup sits in finally so a failed assertion does not leave objects and statics
            // behind for later tests.
            foreach (GameObject g in objects) UnityEngine.Object.DestroyImmediate(g);
            CustomTimeController.instance = null;
            PricesController.instance = null;
            CustomTimeController.connected = CustomTimeController.timeSetFromInternet = false;
            Constants.specialOfferActive = false;
        }
    }

    [Fact]
    public void GamesPlayedChallengePaysOnceTheTargetIsWon()
    {
        PlayerRun run = PlayerRun.GuestLoggedInOnce();
        // Friday and Saturday (by the internet clock) ask 5 then 10 wins, other days 3 then 5.
        bool weekend = false;
        run.EditPrefs((ints, strings) =>
        {
            DayOfWeek today = DateTime.FromBinary(long.Parse((string)strings["FirstEntryTime"])).DayOfWeek;
            weekend = today == DayOfWeek.Friday || today == DayOfWeek.Saturday;
            // An end time 12 hours after first entry keeps the challenge open, and the count is
            // set one short of the target; on a weekday, 3 - 1 = 2, so one win makes 3/3.
            strings["GamesPlayedEndTime"] = Moved(strings["FirstEntryTime"], 12);
            ints["numberOfPlayedGames"] = (weekend ? 5 : 3) - 1;
        });
        int target = weekend ? 5 : 3;
        using (var s = new Session(run))
        {
            // The predicate accepts only the "Celebrate" ending.
            PlayFromTheLobby(s, end => end == "Celebrate");
            List<string> lobby = s.Send("show");
            Assert.Contains("Increase games won bonus", s.log);
            Assert.Contains("  LobbyCanvas/Screens/MainScreen/GamesPlayedBonusController/Progress: " + target + "/" + target, lobby);
            int coins = run.Coins();
            s.Send("tap GamesPlayedCollectButton");
            s.Send("wait 3");
            // Collecting pays 500, and progress restarts at 0 against the next target.
            Assert.Equal(coins + 500, run.Coins());
            Assert.Contains("  LobbyCanvas/Screens/MainScreen/GamesPlayedBonusController/Progress: 0/" + (weekend ? 10 : 5), s.Send("show"));

            // Back from the lucky spin's screen the countdown runs on.
            s.SendScript("tap LuckySpinButton\nwait 1\ntap WatchButton\nwait 4\ntap StopButton\nwait 15\ntap CollectButton\nwait 5\ntap CloseButton\nwait 2");
            // Single throws unless exactly one dumped line carries the timer.
            string Countdown() { return s.Send("show").Single(l => l.Contains("GamesPlayedBonusController/Timer/Time:")); }
            string countdown = Countdown();
            s.Send("wait 3");
            // The text must differ three seconds later, which shows the countdown still runs after
            // coming back from the spin screen.
            Assert.NotEqual(countdown, Countdown());
            // The lobbies left for the matches no longer answer the clock: one daily check after a reconnect.
            int from = s.log.Count;
            s.SendScript("net off\nwait 8\nnet on\nwait 20");
            // Assert.Single demands exactly one daily check; lobbies left earlier that still
            // answered the clock would add more.
            Assert.Single(s.log.Skip(from), l => l == "CheckTimeAndTurnBonusOn daily");
            Assert.DoesNotContain("Exception:", s.Output);
        }
    }

    /// <summary>Level 1 needs 200 XP; a room 1 match pays about 150, so from 190 it levels up to 2, pays the
    /// level's 400 coins and shows the level-up on the result screen.</summary>
    [Fact]
    public void MatchXpLevelsUpAndPaysTheLevelsPrize()
    {
        PlayerRun run = PlayerRun.GuestLoggedInOnce();
        // The account starts at level 1 with 190 XP, both saved as strings in userData.
        run.EditAccount(account => account["userData"] = new JsonObject { ["playerLevel"] = "1", ["playerXP"] = "190" });
        using (var s = new Session(run))
        {
            s.SendScript(GuestLogin + BotMatchInRoom1);
            PlayByTaps(s);
            s.Send("wait 12");
            List<string> result = s.Send("show");
            Assert.Contains("level up: 2", s.log);
            Assert.Contains("  Canvas/WinLose/Panel/WinLoseDialog/Dialog/LevelUp: Level up!", result);
            // The level's 400-coin prize is checked through the Android earn-currency log line.
            Assert.Contains("Android: LogEarnCurrency(coins, 400)", s.log);
            s.SendScript("tap ExitButton\nwait 10\ntap ProfileButton\nwait 1");
            List<string> profile = s.Send("show");
            Assert.Contains(profile, l => l.EndsWith("/Level: 2"));
            // After the level-up, the profile shows some XP against level 2's threshold of 250.
            Assert.Contains(profile, l => Regex.IsMatch(l, "/Xp: \\d+/250$"));
            Assert.DoesNotContain("Exception:", s.Output);
        }
    }
}
