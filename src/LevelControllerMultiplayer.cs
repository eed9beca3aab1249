using UnityEngine;

/// <summary>
/// Adds the XP of a match to the player and levels up from LevelSettingsSO. The XP needed at a
/// level is that of the next level's entry, or the default entry from the second-to-last level
/// on, as ProfilePageDialog shows it. One call levels up at most once and keeps the rest.
/// </summary>
public class LevelControllerMultiplayer : MonoBehaviour
{
    public UserSettingsSO userSettings;
    public LevelSettingsSO levelSettings;

    /// <summary>
    /// Shown on the result screen when the animation ends after a level up.
    /// </summary>
    public GameObject levelUpObject;

    private bool leveledUp;

    LevelConfig GetConfigForLevelUp(int level)
    {
        if (level >= levelSettings.GetLevelsCount() - 1)
        {
            return levelSettings.GetDefaultLevel();
        }
        return levelSettings.GetLevel(level + 1);
    }

    public void IncreaseXP(int amount)
    {
        int level = userSettings.GetPlayerLevel();
        int xp = userSettings.GetPlayerXP() + amount;
        LevelConfig levelConfig = GetConfigForLevelUp(level);

        if (xp >= levelConfig.amountOfXPToLevelUp)
        {
            xp -= levelConfig.amountOfXPToLevelUp;
            level += 1;
            leveledUp = true;
            Debug.Log("level up: " + level);
            userSettings.SetPlayerLevel(level);
            levelConfig.AwardToPlayer();
            if (CustomEventsController.instance != null)
            {
                CustomEventsController.instance.LeveledUp(level);
            }
        }
        userSettings.SetPlayerXP(xp);
    }

    /// <summary>
    /// Shows the level up, if there was one, and saves level and XP to PlayFab.
    /// </summary>
    public void WinLoseAnimationOver()
    {
        if (leveledUp)
        {
            leveledUp = false;
            levelUpObject.SetActive(true);
        }
        if (PlayFabCustomController.instance != null && PlayFabCustomController.instance.isLogOnPlayfab)
        {
            PlayFabCustomController.instance.SetRefreshPlayerDataCompletly();
        }
    }
}
