/*
 * Asset with three toggles, one each for native, interstitial and rewarded video ads.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GameSettings", menuName = "CardTemplate/General GameSettings", order = 20)]
public class GeneralGameSettingsSO : ScriptableObject
{
    [Header("Ads")]
    public bool enableNativeAds;
    public bool enableInterstitialAds;
    public bool enableRewardedVideoAds;
}
