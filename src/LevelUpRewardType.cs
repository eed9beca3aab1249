/*
 * Two level-up reward kinds: Coins as zero, Diamonds as one.
 */
using UnityEngine;

public enum LevelUpRewardType
{
    Coins = 0,
    Diamonds = 1
}
