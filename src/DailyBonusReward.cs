/// <summary>
/// One entry of PricesSettingsSO.dailyRewards: a reward type and its amount.
/// </summary>
[System.Serializable]
public class DailyBonusReward
{
    public DailyRewardType rewardType;
    public int amount;
}
