/*
 * Two reward kinds for games played: Coins zero, Diamonds one.
 */
using UnityEngine;

public enum GamesPlayedRewardType
{
    Coins = 0,
    Diamonds = 1
}
