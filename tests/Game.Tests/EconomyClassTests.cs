/*
 * Tests the economy components on their own, without a session. Each piggy bank or currency test
 * first points PLAYER_DATA at a new folder and clears PlayerPrefs, so saved values from other
 * tests cannot leak in. The XP test loads level thresholds into a settings object from JSON.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class EconomyClassTests
{
    [Fact]
    public void PiggyBankKeepsAShareOfEachWinAcrossRuns()
    {
        // Each run gets a fresh data folder, where prefs.json is written.
        Environment.SetEnvironmentVariable("PLAYER_DATA", PlayerRun.NewFolder("data"));
        PlayerPrefs.DeleteAll();
        var piggy = new GameObject("PiggyBankController").AddComponent<PiggyBankController>();
        piggy.IncreaceCoins(190);
        piggy.IncreaceDiamonds(9);
        // The piggy bank keeps a share strictly between zero and the amount won.
        Assert.True(piggy.currentCoinsInPiggy > 0 && piggy.currentCoinsInPiggy < 190);
        Assert.True(piggy.currentDiamondsInPiggy > 0 && piggy.currentDiamondsInPiggy < 9);

        // A second controller stands for the next run and must read back the values the first one
        // saved.
        var nextRun = new GameObject("PiggyBankController").AddComponent<PiggyBankController>();
        Assert.Equal(piggy.currentCoinsInPiggy, nextRun.currentCoinsInPiggy);
        Assert.Equal(piggy.currentDiamondsInPiggy, nextRun.currentDiamondsInPiggy);
        Assert.Contains("\"PiggyCoinsAmount\": " + piggy.currentCoinsInPiggy, File.ReadAllText(Path.Combine(EngineLoop.DataFolder, "prefs.json")));
    }

    /// <summary>Without the PlayFab controller (offline play) coins won still reach the balance and the
    /// piggy bank; only the weekly leaderboard statistic is left out.</summary>
    [Fact]
    public void CoinsWonWithoutTheBackendStillPay()
    {
        Environment.SetEnvironmentVariable("PLAYER_DATA", PlayerRun.NewFolder("data"));
        PlayerPrefs.DeleteAll();
        // With the backend instance cleared, the payout takes the offline path.
        PlayFabCustomController.instance = null;
        var managers = new GameObject("Managers");
        managers.AddComponent<CustomEventsController>();
        CurrencyController currency = managers.AddComponent<CurrencyController>();
        currency.userSettings = ScriptableObject.CreateInstance<UserSettingsSO>();
        PiggyBankController piggy = managers.AddComponent<PiggyBankController>();
        var dialog = new GameObject("WinLoseDialog");
        // The dialog is inactive. SendMessage still delivers AddCoins to its component.
        dialog.SetActive(false);
        dialog.AddComponent<WinLoseDialog>();
        int coins = Constants.currentCoinsAmount;
        try
        {
            currency.CoinsEarnedInGame(475);
            dialog.SendMessage("AddCoins", 475);
            Assert.Equal(coins + 475, Constants.currentCoinsAmount);
            Assert.True(piggy.currentCoinsInPiggy > 0);
        }
        finally
        {
            UnityEngine.Object.DestroyImmediate(managers);
            UnityEngine.Object.DestroyImmediate(dialog);
            // Constants.currentCoinsAmount is static, so it is restored even when an assertion
            // fails.
            Constants.currentCoinsAmount = coins;
        }
    }

    [Fact]
    public void XpPastTheLevelsAmountLevelsUpOnceAndCarriesTheRest()
    {
        var user = ScriptableObject.CreateInstance<UserSettingsSO>();
        var levels = ScriptableObject.CreateInstance<LevelSettingsSO>();
        // The first three levels need 100, 100 and 200 XP; later levels need 500.
        JsonUtility.FromJsonOverwrite("{\"levelConfig\":[{\"amountOfXPToLevelUp\":100},{\"amountOfXPToLevelUp\":100},{\"amountOfXPToLevelUp\":200}],\"defaultLevelConfig\":{\"amountOfXPToLevelUp\":500}}", levels);
        var level = new GameObject("LevelController").AddComponent<LevelControllerMultiplayer>();
        level.userSettings = user;
        level.levelSettings = levels;
        level.levelUpObject = new GameObject("LevelUp");
        level.levelUpObject.SetActive(false);

        // From a fresh settings object, 150 passes the first 100: level 1 with 50 carried over.
        level.IncreaseXP(150);
        Assert.Equal(1, user.GetPlayerLevel());
        // 50 + 100 = 150 passes the second 100: level 2 with 50 left.
        level.IncreaseXP(100);
        Assert.Equal(2, user.GetPlayerLevel());
        Assert.Equal(50, user.GetPlayerXP());
        // 1050 is far past the 200 needed, yet only one level is gained and the rest is carried
        // over.
        level.IncreaseXP(1000);
        Assert.Equal(3, user.GetPlayerLevel());
        // The level-up object appears only once the win or lose animation is over.
        level.WinLoseAnimationOver();
        Assert.True(level.levelUpObject.activeSelf);
    }
}
