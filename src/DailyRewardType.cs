/// <summary>
/// Two daily reward kinds, Coins as zero and Diamonds as one.
/// </summary>
public enum DailyRewardType
{
    Coins = 0,
    Diamonds = 1
}
