/*
 * Asset listing rewards as a serializable list of entries, each pairing a DailyRewardType with an
 * amount.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "rewards", menuName = "CardTemplate/GamesPlayedRewards", order = 1)]
public class GamesPlayedRewardsSO : ScriptableObject
{
    [SerializeField]
    public List<GamesPlayedReward> rewards;
}

[System.Serializable]
public class GamesPlayedReward
{
    public DailyRewardType rewardType;
    public int amount;
}
