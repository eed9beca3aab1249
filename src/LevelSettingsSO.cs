/*
 * Asset listing per-level settings plus a fallback default. Each LevelConfig holds a name, the XP
 * needed to level up, and a prize that AwardToPlayer pays through CurrencyController.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName ="LevelSettings", menuName ="CardTemplate/LevelSettings", order = 10)]
public class LevelSettingsSO : ScriptableObject
{
    [SerializeField]
    private List<LevelConfig> levelConfig;

    [SerializeField]
    private LevelConfig defaultLevelConfig;

    public int GetLevelsCount()
    {
        return levelConfig.Count;
    }

    /// <summary>
    /// level is a zero-based list index and must be below GetLevelsCount(), or the List indexer
    /// throws.
    /// </summary>
    public LevelConfig GetLevel(int level)
    {
        return levelConfig[level];
    }

    public LevelConfig GetDefaultLevel()
    {
        return defaultLevelConfig;
    }

}

[System.Serializable]
public class LevelConfig
{
    public string nameOfLevel;
    public int amountOfXPToLevelUp;
    public int prizeAmount;
    public LevelUpRewardType rewardType;


    public void AwardToPlayer()
    {
        // Without a CurrencyController the prize is skipped with no error.
        if(CurrencyController.instance == null)
        {
            return;
        }

        // Any reward type other than Coins is paid as diamonds.
        if(rewardType == LevelUpRewardType.Coins)
        {
            CurrencyController.instance.IncreaseNumberOfCoins(prizeAmount);
        }
        else
        {
            CurrencyController.instance.IncreaseNumberOfDiamonds(prizeAmount);
        }


    }

}
