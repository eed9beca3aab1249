/*
 * Shows the player's profile page: level and XP progress, avatar, and stats that the user settings
 * object fills in through this component. Each time it is enabled it sets the avatar, hands itself
 * to userSettings.SetUserProfilePage, and then reads level and XP to size the progress bar.
 * SetTimeSpent starts a once-per-second counter that advances the displayed play time, and
 * OnDisable cancels that counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfilePageDialog : MonoBehaviour
{
    [Header("Level Stats")]
    //LEVEL
    public LevelSettingsSO levelSettings;
    public Text levelNumberText;
    public Text xpText;
    public Image fillImage;

    private int currentLevel;
    private int currentXP;
    private int amountOfXPToLevelUp;
    private string prefsKeyForLevel = "CurrentLevel";
    private string prefsKeyForXPPoints = "CurrentXPPoints";

    [Header("User Stats")]
    //USER
    public UserSettingsSO userSettings;
    public Text playerName;
    public Image countryFlagImage;
    public Text countryName;
    public Image avatarImage;

    public Text totalWins;
    public Text winRate;
    public Text bestWinStrike;
    public Text coinsCollected;
    public Text diamondsCollected;
    public Text timeSpentInGame;
    private float time;



    void OnEnable( )
    {
        SetAvatar();
        FillData();
        SetProgress();
    }

    private void OnDisable( )
    {
        CancelInvoke("TimerTick");
    }

    private void FillData( )
    {
        userSettings.SetUserProfilePage(this);
    }

    private void SetAvatar( )
    {
        if (PlayFabCustomController.instance != null && PlayFabCustomController.instance.userImage != null)
        {
            avatarImage.sprite = PlayFabCustomController.instance.userImage;
        }
    }

    public void SetTimeSpent( float seconds )
    {
        time = seconds;

        SetTimeText();

        // Ticks start one second after the first text update and repeat every second until
        // OnDisable cancels them.
        InvokeRepeating("TimerTick", 1.0f, 1.0f);
    }

    private void SetTimeText( )
    {
        // Rounds up before splitting, so 3725.2 seconds becomes 3726 and shows as 01:02:06; under
        // an hour only minutes and seconds show, so 125 shows as 02:05.
        int totalSeconds = Mathf.CeilToInt(time);

        int hours = totalSeconds / 3600;
        int minutes = (totalSeconds / 60) % 60;
        int seconds = totalSeconds % 60;

        if (hours >= 1)
        {
            timeSpentInGame.text = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
        }
        else
        {
            timeSpentInGame.text = string.Format("{0:00}:{1:00}", minutes, seconds);
        }
    }

    private void TimerTick( )
    {
        time++;
        SetTimeText();
    }

    private void SetProgress( )
    {
        currentLevel = userSettings.GetPlayerLevel();
        currentXP = userSettings.GetPlayerXP();

        levelNumberText.text = currentLevel.ToString();

        // At or past the last configured level the default level's requirement is used; otherwise
        // the next level's is used, so level 3 reads level 4's amount.
        if (currentLevel >= levelSettings.GetLevelsCount() - 1)
        {
            amountOfXPToLevelUp = levelSettings.GetDefaultLevel().amountOfXPToLevelUp;
        }
        else
        {
            LevelConfig lc = levelSettings.GetLevel(currentLevel + 1);
            amountOfXPToLevelUp = lc.amountOfXPToLevelUp;
        }

        SetFillOfProgress(currentXP, amountOfXPToLevelUp);
    }

    private void SetFillOfProgress( int current, int amountToLevelUp )
    {
        float fillAmount = (float)current / amountToLevelUp;
        Debug.Log("fillAmount: " + fillAmount);

        // The bar keeps a 45-unit minimum and grows by 405 across a full level, so 50 of 100 XP
        // gives 0.5 * 405 + 45 = 247.5 wide.
        float progressWidth = fillAmount * 405 + 45;
        fillImage.rectTransform.sizeDelta = new Vector2(progressWidth, 54);

        xpText.text = current.ToString() + "/" + amountToLevelUp.ToString();
    }

}
