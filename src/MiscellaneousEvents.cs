/*
 * Nineteen event kinds with implicit values counting up from Rate at zero; reordering members
 * changes every later value.
 */
using UnityEngine;

public enum MiscellaneousEvents
{
    Rate,
    Share,
    MoreGames,
    OpenCredits,
    OpenFAQ,
    OpenPrivacy,
    OpenGoogleAdsSettings,
    ContactSupport,
    FollowFB,
    FollowInsta,
    FollowTwitter,
    FollowVK,
    FollowTelegram,
    FollowViber,
    FollowLine,
    UpdateGame,
    CheckIsNewRate,
    NewRateGame,
    AskForNotificationPermission,
}
