/*
 * Asset with one price range's reward values: bonus amounts, spin-the-wheel coin and diamond
 * ranges, and welcome-back amounts that PricesController reads directly.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PricesSettings", menuName = "CardTemplate/PricesSettings" , order = 1)]
public class PricesSettingsSO : ScriptableObject
{
    [Header("Bonus")]
    [SerializeField]
    int optimalReward;
    [SerializeField]
    int dailyReward;
    [SerializeField]
    int fourHoursReward;
    [SerializeField]
    List<DailyBonusReward> dailyRewards;

    [Header("Spin")]
    [SerializeField]
    [Tooltip("ova vrednost se mnozi x10 jer je lepshe da ima nulu na kraju")]
    int spinTheWheelMinimumCoins;
    [SerializeField]
    [Tooltip("ova vrednost se mnozi x10 jer je lepshe da ima nulu na kraju")]
    int spinTheWheelMaximumCoins;
    [SerializeField]
    int spinTheWheelMinimumDiamonds;
    [SerializeField]
    int spinTheWheelMaximumDiamonds;

    public int churnWelcomeRewardAmount;
    public int  day3WelcomeRewardAmount;
    public int day7WelcomeRewardAmount;

    public int ReturnCoinsSpinReward()
    {
        // Integer Random.Range excludes its maximum, so with a minimum of 5 and a maximum of 20
        // the reward is one of 50, 60 … 190.
        return ( Random.Range(spinTheWheelMinimumCoins, spinTheWheelMaximumCoins))*10;
    }
    public int ReturnDiamondsSpinReward()
    {
        // The diamond reward likewise runs from the minimum up to one below the maximum.
        return Random.Range(spinTheWheelMinimumDiamonds, spinTheWheelMaximumDiamonds);
    }

    public int GetFourHoursReward()
    {
        return fourHoursReward;
    }

}
