/*
 * Global access point for reward amounts. Awake publishes the instance, SetActivePriceRange picks
 * one PricesSettingsSO from the list, and the getters read that active asset, scaling some rewards
 * by Constants.inAppBonusMultiplier. Games-played rewards come from a GamesPlayedRewardsSO and go
 * straight to CurrencyController. activePriceRangeSettings must be set, by SetActivePriceRange or
 * in the Inspector, before any reward getter runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class PricesController : MonoBehaviour
{
    public static PricesController instance;

    public List<PricesSettingsSO> pricesSettingsSos;

    public PricesSettingsSO activePriceRangeSettings;

    public GamesPlayedRewardsSO gamesPlayedRewards;

    private void Awake()
    {
        instance = this;
    }

    public void SetActivePriceRange(int index)
    {
        activePriceRangeSettings = pricesSettingsSos[index];
    }

    public PricesSettingsSO GetActivePriceRange()
    {
        return activePriceRangeSettings;
    }

    public int GetFourHoursReward()
    {
        Debug.Log("Constants.inAppBonusMultiplier: "+Constants.inAppBonusMultiplier);
        // The int cast truncates the product; 250 with a multiplier of 1.5 gives 375, and a
        // product of 137.6 becomes 137.
        return (int)(activePriceRangeSettings.GetFourHoursReward() * Constants.inAppBonusMultiplier);
    }

    public int GetWelcomeReward(WelcomeBackDialog.WelcomeBackRewardType rewardType)
    {
        // Any reward type other than the three checked below returns this fixed 1000.
        int reward = 1000;

        if(rewardType == WelcomeBackDialog.WelcomeBackRewardType.Churn)
        {
            reward = activePriceRangeSettings.churnWelcomeRewardAmount;
        }
        else if(rewardType == WelcomeBackDialog.WelcomeBackRewardType.After3Days)
        {
            reward = activePriceRangeSettings.day3WelcomeRewardAmount;
        }
        else if(rewardType == WelcomeBackDialog.WelcomeBackRewardType.After7Days)
        {
            reward = activePriceRangeSettings.day7WelcomeRewardAmount;
        }

        return reward;
    }

    public void AddGamesPlayedReward(int step)
    {
        int count = gamesPlayedRewards.rewards.Count;

        // Steps past the end of the list repeat the last reward; with 5 rewards, step 7 pays
        // rewards[4] scaled by the multiplier.
        if (step >= count )
        {
            if(gamesPlayedRewards.rewards[count - 1].rewardType == DailyRewardType.Coins)
            {
                AddCoins((int)(gamesPlayedRewards.rewards[count -1].amount * Constants.inAppBonusMultiplier));
            }
            else
            {
                AddDiamonds((int)(gamesPlayedRewards.rewards[count - 1].amount * Constants.inAppBonusMultiplier));
            }
        }
        else
        {
            if (gamesPlayedRewards.rewards[step].rewardType == DailyRewardType.Coins)
            {
                AddCoins((int)(gamesPlayedRewards.rewards[step].amount * Constants.inAppBonusMultiplier));
            }
            else
            {
                AddDiamonds((int)(gamesPlayedRewards.rewards[step].amount * Constants.inAppBonusMultiplier));
            }
        }
    }

    void AddDiamonds(int amount)
    {
        // Unity's object check skips the credit when the currency controller is missing or
        // destroyed.
        if (CurrencyController.instance)
        {
            CurrencyController.instance.IncreaseNumberOfDiamonds(amount);
        }

    }

    void AddCoins(int amount)
    {
        if (CurrencyController.instance)
        {
            CurrencyController.instance.IncreaseNumberOfCoins(amount);
        }
    }
}
