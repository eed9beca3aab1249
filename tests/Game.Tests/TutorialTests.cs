/*
 * Tests of the tutorial and the rules prompt shown to a new guest, each driving a PlayerRun with a
 * command script and matching its printed output. Answering No plays the whole tutorial to a win,
 * Escape during the tutorial quits back to the lobby, and Yes shows the short rules, after which a
 * second run on the same data no longer offers the prompt.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Scripts;

public class TutorialTests
{
    /// <summary>
    /// Logs in as a guest and waits until the rules prompt is on screen.
    /// </summary>
    const string ToRulesPrompt = "wait 10\ntap GuestButton\nwait 12\n";

    /// <summary>Plays a card the way the tutorial asks: tap it to select it, then tap the table.</summary>
    static string Play(string card) { return "tap CardInstance" + card + "\ntap TalonCollider\n"; }

    [Fact]
    public void NoOnTheRulesPromptPlaysTheWholeTutorialAndPays50Coins()
    {
        string tutorial = "wait 26\n" + Play("Ace of Diamonds") + "wait 1\n" + Play("Jack of Diamonds") + "wait 13\n" +
            Play("10 of Spades") + Play("King of Hearts") + "wait 9\ntap PassButton\nwait 5\ntap TakeButton\nwait 5\n" + Play("10 of Spades") + "wait 3\n" +
            Play("Jack of Spades") + "wait 5\ntap Give1Button\nwait 3\n" + Play("Queen of Spades") + "wait 2\ntap Give2Button\nwait 3\n" +
            Play("10 of Hearts") + "wait 7\n" + Play("7 of Hearts") + "wait 4\ntap Pass2Button\nwait 4\ntap TalonCollider\nwait 2\n" + Play("Ace of Diamonds") + "wait 16\n";
        // A look at the screen every second, so each short-lived step text is seen.
        tutorial = Regex.Replace(tutorial, @"wait (\d+)\n", m => string.Concat(Enumerable.Repeat("wait 1\nshow\n", int.Parse(m.Groups[1].Value))));
        // No starts the tutorial; after the win, the exit button leads back to the lobby, which is
        // shown once more.
        string output = new PlayerRun().Run(ToRulesPrompt + "tap NoButton\n" + tutorial + "tap ExitButton\nwait 8\nshow\nquit\n");

        Assert.Contains("TutorialTexts/Intro1: Welcome!", output);
        Assert.Contains("TutorialTexts/Step0: This is the trump suit.", output);
        // Every step text from 1 to 23 must appear at least once, except step 19.
        foreach (int step in Enumerable.Range(1, 23).Where(s => s != 19))
            Assert.Contains("TutorialTexts/Step" + step + ": ", output);
        Assert.Contains("Table/CardsLeftCounter/CardsLeft: 3", output);
        // The wrong card is refused: the first card played is the one asked for.
        Assert.Equal("CardInstanceJack of Diamonds", Regex.Match(output, "CardDraged: (.*)").Groups[1].Value);
        // A tap on the table plays only the card just selected, also right after a card was played.
        string[] moves = Regex.Matches(output, @"Card(Clicked|Draged:) (.*)").Select(m => m.Value.Replace("Draged:", "Clicked")).ToArray();
        // Each selection is logged as a click and each play as a drag, turned here into the same
        // form, so 16 entries make 8 pairs.
        Assert.Equal(16, moves.Length);
        // Each click must be followed by a drag of that same card.
        for (int i = 0; i < moves.Length; i += 2)
            Assert.Equal(moves[i], moves[i + 1]);
        Assert.Contains("TutorialTexts/Step5: Now you attack. Drag the king of hearts to the table.", output);
        Assert.Contains("TutorialTexts/Step13: Attack with the jack of spades.", output);
        Assert.Contains("TutorialTexts/Step14: Attack with the queen of spades.", output);
        // The enemy's cards that must be seen in the table's talon slots during the tutorial.
        foreach (string enemy in new[] { "Slot0/CardInstance9 of Diamonds", "Slot0/CardInstance8 of Clubs", "Slot0/CardInstanceQueen of Spades",
            "Slot0/CardInstance7 of Spades", "Slot0/CardInstance7 of Clubs", "Slot1/CardInstanceQueen of Hearts", "Slot0/CardInstance8 of Diamonds" })
            Assert.Contains("Talon/" + enemy, output);
        Assert.Contains("LogCustomEvent: Tutorial_Step_14_Drop_Ace_Diamond", output);
        Assert.Contains("Android: LogSpecialEvent(TutorialComplete)", output);
        Assert.Contains("WinLoseDialog/Dialog/WinLetters: You won!", output);
        Assert.Contains("WinLoseDialog/Dialog/Reward: 50", output);
        // The 50-coin reward on top of the guest's 1000 coins gives 1050, both in the log and on
        // the lobby bar after the exit.
        Assert.Contains("OnAddedInGameCurrency: CO balance: 1050", output);
        Assert.Contains("LobbyCanvas/TopBar/CoinsAmount: 1050", output.Split("> tap ExitButton").Last());
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void EscapeInTheTutorialQuitsToTheLobby()
    {
        // Escape pressed 15 seconds into the tutorial must open the quit dialog, and confirming it
        // leaves the tutorial.
        string output = new PlayerRun().Run(ToRulesPrompt + "tap NoButton\nwait 15\nkey Escape\nwait 1\nshow\ntap QuitYesButton\nwait 8\nshow\nquit\n");
        string[] shows = Shows(output);
        Assert.Contains("Canvas/QuitTutorialDialog/Holder/Title: Do you want to quit?", shows[0]);
        Assert.Contains("QuitTutorialToMainMenu", output);
        // Quitting pays nothing, so the lobby still shows the starting 1000 coins and no tutorial
        // text.
        Assert.Contains("LobbyCanvas/TopBar/CoinsAmount: 1000", shows[1]);
        Assert.DoesNotContain("TutorialTexts", shows[1]);
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void YesOnTheRulesPromptShowsTheShortRulesOnce()
    {
        var run = new PlayerRun();
        string output = run.Run(ToRulesPrompt + "tap YesButton\nwait 1\nshow\nquit\n");
        Assert.Contains("Android: LogNormalEventEverywhere(Know_TheRules_Yes)", output);
        Assert.Contains("ShortRulesDialog/Holder/Content/Rules: Beat each card", output);

        // A second run on the same data must not show the rules prompt again.
        output = run.Run(ToRulesPrompt + "show\nquit\n");
        Assert.Contains("pustio je animaciju pre", output);
        Assert.DoesNotContain("KnowTheRulesDialog", output);
        Assert.DoesNotContain("Exception:", output);
    }
}
