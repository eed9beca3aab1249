/*
 * Lobby economy tests that run guest login scripts through PlayerRun.Run. Some edit the saved
 * account before the run to set up balances. Shows splits the output into the snapshots taken by
 * each "show" command, in order. Balances are checked both on screen and in the account JSON
 * through AssertBalance.
 */
using System.Text.Json.Nodes;
using Xunit;
using static Scripts;

/// <summary>Balances, shop, top-ups, room entry, free pass and piggy bank in the lobby (jobs 18-21, 29, 33).</summary>
public class EconomyTests
{
    /// <summary>
    /// Reads both currencies from the saved account after the run, not from the screen.
    /// </summary>
    static void AssertBalance(PlayerRun run, int coins, int diamonds)
    {
        JsonNode currencies = run.Account()["currencies"];
        Assert.Equal(coins, (int)currencies["CO"]);
        Assert.Equal(diamonds, (int)currencies["DI"]);
    }

    [Fact]
    public void ShopSellsCoinPacksForDiamonds()
    {
        PlayerRun run = PlayerRun.GuestLoggedInOnce();
        run.EditAccount(a => a["currencies"]["DI"] = 300);
        // Two coin packs are bought with the 300 diamonds, and then pack 4, which costs more than
        // what is left.
        string output = run.Run(GuestLogin + "tap ShopButton\nwait 1\ntap CoinsPack0\nwait 2\ntap CoinsPack1\nwait 3\nshow\ntap CoinsPack4\nwait 1\nshow\nquit\n");
        string[] shows = Shows(output);
        Assert.Contains("TopBar/CoinsAmount: 10000", shows[0]);
        // Buying the two packs spent 60 of the 300 diamonds.
        Assert.Contains("TopBar/DiamondsAmount: 240", shows[0]);
        AssertBalance(run, 10000, 240);
        // Pack 4 costs 500 diamonds, and the top-up dialog offers 550 and 1150.
        Assert.Contains("TopUpMissingDiamondsDialog/Holder/Content/Subtitle: You need 500 diamonds.", shows[1]);
        Assert.Contains("TopUpMissingDiamondsDialog/Holder/Content/FirstPack/Amount: 550", shows[1]);
        Assert.Contains("TopUpMissingDiamondsDialog/Holder/Content/SecondPack/Amount: 1150", shows[1]);
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void DiamondPackCreditsNothingAndTheVideoPays400Coins()
    {
        var run = new PlayerRun();
        string output = run.Run(GuestLogin + "tap ShopButton\nwait 1\ntap DiamondsTab\nwait 1\ntap DiamondsPack1\nwait 5\nshow\n" +
            "tap CoinsTab\nwait 1\ntap VideoButton\nwait 5\nshow\nquit\n");
        string[] shows = Shows(output);
        // The purchase is only started through Android, so the diamond balance stays at 5.
        Assert.Contains("Android: StartPurchase(DiamondsInapp1)", output);
        Assert.Contains("TopBar/DiamondsAmount: 5", shows[0]);
        Assert.Contains("VideoAdWatched: shop_dialog", output);
        // The video pays 400 coins: 1000 + 400 = 1400.
        Assert.Contains("TopBar/CoinsAmount: 1400", shows[1]);
        AssertBalance(run, 1400, 5);
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void RoomEntryTakesTheFeeOrOffersTopUps()
    {
        PlayerRun run = PlayerRun.GuestLoggedInOnce();
        run.EditAccount(a => a["currencies"]["DI"] = 2);
        // Room 5 has too few coins, More options opens the shop, and pack 4 is short of diamonds.
        // Room 6 is short of diamonds, and room 1 is entered.
        string output = run.Run(GuestLogin + "tap RoomButton5\nwait 1\ntap PlayButton\nwait 1\nshow\ntap MoreOptionsButton\nwait 1\nshow\n" +
            "tap CoinsPack4\nwait 1\nshow\ntap CloseButton\nwait 1\n" +
            "tap CloseButton\nwait 1\ntap CloseButton\nwait 1\ntap RoomButton6\nwait 1\ntap PlayButton\nwait 1\nshow\n" +
            "tap CloseButton\nwait 1\ntap CloseButton\nwait 1\ntap RoomButton1\nwait 1\ntap PlayButton\nwait 3\nshow\nquit\n");
        string[] shows = Shows(output);
        // Room 5 needs 5000 coins, and the coin top-ups offer 7500 and 18000.
        Assert.Contains("TopUpMissingCoinsDialog/Holder/Content/Subtitle: You need 5000 coins to enter.", shows[0]);
        Assert.Contains("TopUpMissingCoinsDialog/Holder/Content/FirstPack/Amount: 7500", shows[0]);
        Assert.Contains("TopUpMissingCoinsDialog/Holder/Content/SecondPack/Amount: 18000", shows[0]);
        Assert.Contains("ShopDialog/Holder/Content/CoinsSection/Packs/CoinsPack0/Amount: 1500", shows[1]);
        // 498 diamonds short, then 3: each time the first pack is the smallest that covers the shortfall.
        Assert.Contains("TopUpMissingDiamondsDialog/Holder/Content/FirstPack/Amount: 550", shows[2]);
        // Room 6 needs 5 diamonds and the account holds 2.
        Assert.Contains("TopUpMissingDiamondsDialog/Holder/Content/Subtitle: You need 5 diamonds.", shows[3]);
        Assert.Contains("TopUpMissingDiamondsDialog/Holder/Content/FirstPack/Amount: 10", shows[3]);
        // Only room 1 takes its fee, 250 coins, so 750 of the 1000 remain and the 2 diamonds stay.
        Assert.Contains("Android: LogSpentCurrency(coins, enterRoom, 250)", output);
        Assert.Contains("idi u drugu scenu", output);
        // The last snapshot is the search screen, no longer the lobby.
        Assert.DoesNotContain("LobbyCanvas", shows[4]);
        Assert.Contains("Finding an opponent", shows[4]);
        AssertBalance(run, 750, 2);
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void FreePassEntersRoom7WithoutAFeeOnce()
    {
        var run = new PlayerRun();
        // The free pass in room 7 is taken by watching a video.
        string output = run.Run(GuestLogin + "tap RoomButton7\nwait 1\nshow\ntap FreePassButton\nwait 1\nshow\ntap WatchButton\nwait 3\nquit\n");
        string[] shows = Shows(output);
        Assert.Contains("PreGameplayDialog/Holder/Content/FreePassButton/Label: Free pass", shows[0]);
        Assert.Contains("PreFreePassDialog/Holder/Content/WatchButton/Label: Watch video", shows[1]);
        Assert.Contains("Android: ShowVideoAds(freePass)", output);
        Assert.Contains("idi u drugu scenu", output);
        // With the free pass, no fee is logged and the balance stays at 1000 coins and 5 diamonds.
        Assert.DoesNotContain("LogSpentCurrency", output);
        AssertBalance(run, 1000, 5);

        // A second run on the same account no longer offers the free pass, only the Play button.
        string after = run.Run(GuestLogin + "tap RoomButton7\nwait 1\nshow\nquit\n");
        Assert.DoesNotContain("FreePass", Shows(after)[0]);
        Assert.Contains("PreGameplayDialog/Holder/Content/PlayButton/Label: Play", Shows(after)[0]);
    }

    /// <summary>The bank holds what two wins in room 1 (reward 475) and one in room 6 (reward 9) left there,
    /// as PiggyBankController saves it to the account.</summary>
    [Fact]
    public void PiggyBankShowsItsSharesAndBreakingIsAnUnpaidPurchase()
    {
        PlayerRun run = PlayerRun.GuestLoggedInOnce();
        run.EditAccount(a => { a["userData"]["piggyCoins"] = "96"; a["userData"]["piggyDiamonds"] = "1"; });
        // Opens the piggy bank and breaks it.
        string output = run.Run(GuestLogin + "tap PiggyBankButton\nwait 1\nshow\ntap BreakButton\nwait 8\nshow\nquit\n");
        string[] shows = Shows(output);
        Assert.Contains("PiggyBankDialog/Holder/Content/Wrap/Coins: 96", shows[0]);
        Assert.Contains("PiggyBankDialog/Holder/Content/Wrap/Diamonds: 1", shows[0]);
        // Breaking starts a purchase, but no payout line is logged.
        Assert.Contains("Android: StartPurchase(PiggyBank)", output);
        Assert.DoesNotContain("BreakPiggyBank coins", output);
        Assert.Contains("PiggyBankDialog/Holder/Content/Wrap/Coins: 96", shows[1]);
        Assert.Contains("TopBar/CoinsAmount: 1000", shows[1]);
        AssertBalance(run, 1000, 5);
        // After the purchase is started, the bank still holds 96 coins and the coin balance is
        // unchanged.
        Assert.Equal("96", (string)run.Account()["userData"]["piggyCoins"]);
        Assert.DoesNotContain("Exception:", output);
    }
}
