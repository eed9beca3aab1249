/*
 * Two profile assets. EnemySettingsSO is a public-field snapshot that Initialize fills from a
 * UserSettingsSO, setting gameMaster from the copied win count. UserSettingsSO holds the local
 * player's profile and statistics. PlayerWon, PlayerLost and PlayerDraw update totals and the win
 * streak, and report counts to CustomEventsController when it exists. The Increace methods save
 * coin and diamond totals to PlayerPrefs and ask PlayFabCustomController for a full refresh at
 * most about once every 3 seconds, while setters and CopySettings overwrite fields directly and
 * ResetData returns them to defaults.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(fileName = "EnemySettings", menuName = "CardTemplate/EnemySettings", order = 1)]
public class EnemySettingsSO : ScriptableObject
{
    [Header("BasicInfo")]
    public string playerName;
    public string playerSurname;
    public string playerLocation;
    public string flagName;
    public string avatarURL;

    [Header("Level")]
    public int currentLevel;
    public int currentXP;

    [Header("Stats")]
    public int totalDiamondsCollected;
    public int totalCoinsCollected;
    public int bestWinStrike;
    public int winStrike;
    public int totalWins;
    public int totalLoses;
    public bool gameMaster = false;
    public bool IsMasterPlayer()
    {
        return gameMaster;
    }

    /// <summary>
    /// playerLocation receives the localized name from GetPlayerLocation, or "Unknown" when
    /// LocalizeCountry.instance is absent, while flagName takes the raw country code.
    /// </summary>
    public void Initialize(UserSettingsSO userSO)
    {
        playerName = userSO.GetPlayerName();
        playerSurname = userSO.GetPlayerSurname();
        playerLocation = userSO.GetPlayerLocation();
        avatarURL = userSO.GetPlayerAvatarURL();
        currentLevel = userSO.GetPlayerLevel();
        currentXP = userSO.GetPlayerXP();
        totalDiamondsCollected = userSO.GetPlayerDiamondsTotal();
        totalCoinsCollected = userSO.GetPlayerCoinsTotal();
        bestWinStrike = userSO.GetPlayerBestWinStrike();
        winStrike = userSO.GetPlayerCurrentWinStrike();
        totalWins = userSO.GetPlayerTotalWins();
        totalLoses = userSO.GetPlayerTotalLoses();
        flagName = userSO.countryCode;

        Debug.Log("Pravim podatke koje saljem");
        Debug.Log("-------------------");
        Debug.Log("playerName: " + playerName);
        Debug.Log("currentLevel: " + currentLevel);
        Debug.Log("flagName: " + flagName);
        Debug.Log("-------------------");

        // Same rule as the user's asset: 300 wins or more, and a reused asset is cleared below that.
        if (totalWins >= 300)
        {
            gameMaster = true;
        }
        else
        {
            gameMaster = false;
        }
    }
}

[CreateAssetMenu(fileName = "UserSettings", menuName = "CardTemplate/UserSettings", order = 1)]
public class UserSettingsSO : ScriptableObject
{
    [Header("BasicInfo")]
    [SerializeField] private string playerName;
    [SerializeField] private string playerSurname;
    [SerializeField] public string playerLocation;
    public Sprite flag;    
    [SerializeField] private string avatarURL;    
    [SerializeField] public string countryCode;
    [SerializeField] private int currentXP = 0;

    [Header("Level")]
    [SerializeField] private int currentLevel = 1;

    [Header("Stats")]    
    [SerializeField] private int totalDiamondsCollected;
    [SerializeField] private int totalCoinsCollected;
    [SerializeField] private int winStrike;
    [SerializeField] private int bestWinStrike;
    [SerializeField] private int totalWins;
    [SerializeField] private int totalLoses;
    [SerializeField] private bool gameMaster = false;
    /// <summary>
    /// Stored as seconds, as the setter's parameter name says; the profile dialog formats it
    /// through SetTimeSpent.
    /// </summary>
    [SerializeField] private float timeInGame;
    [SerializeField] private int totalDraws;

    /// <summary>
    /// Keys under which the Increace methods write the coin and diamond totals to PlayerPrefs;
    /// nothing here reads them back.
    /// </summary>
    private string prefsKeyTotalCoins = "prefsKeyTotalCoins";
    private string prefsKeyTotalDiamonds = "prefsKeyTotalDiamonds";

    /// <summary>
    /// Starting at -30 makes the first Increace call always pass the 3-second check, since
    /// realtimeSinceStartup is never negative.
    /// </summary>
    private float timeOfLastUpdate = -30f;

    /// <summary>
    /// Copies every serialized field, including gameMaster as stored rather than recomputed from
    /// totalWins; flag copies the Sprite reference, so both assets point at the same sprite.
    /// </summary>
    public void CopySettings(UserSettingsSO fromSettingsSo)
    {
        playerName = fromSettingsSo.playerName;
        playerSurname = fromSettingsSo.playerSurname;
        playerLocation = fromSettingsSo.playerLocation;
        flag = fromSettingsSo.flag;
        avatarURL = fromSettingsSo.avatarURL;
        countryCode = fromSettingsSo.countryCode;
        currentLevel = fromSettingsSo.currentLevel;
        currentXP = fromSettingsSo.currentXP;
        totalDiamondsCollected = fromSettingsSo.totalDiamondsCollected;
        totalCoinsCollected = fromSettingsSo.totalCoinsCollected;
        winStrike = fromSettingsSo.winStrike;
        bestWinStrike = fromSettingsSo.bestWinStrike;
        totalWins = fromSettingsSo.totalWins;
        totalLoses = fromSettingsSo.totalLoses;
        gameMaster = fromSettingsSo.gameMaster;
        timeInGame = fromSettingsSo.timeInGame;
        totalDraws = fromSettingsSo.totalDraws;
    }
    public void SetPlayerName(string newName)
    {
        Debug.Log("SetPlayerName: " + newName);
        this.playerName = newName;
    }
    public void SetPlayerSurname(string surname)
    {
        playerSurname = surname;
    }

    /// <summary>
    /// Location and country code are set together so they stay in step.
    /// </summary>
    public void SetPlayerLocation(string location, string code)
    {
        playerLocation = location;
        countryCode = code;
    }
    public void SetPlayerAvatarURL(string url)
    {
        avatarURL = url;
    }
    public void SetPlayerLevel(int level)
    {
        currentLevel = level;
    }
    public void SetPlayerXP(int xp)
    {
        currentXP = xp;
    }
    public void SetPlayerTimeInGame(float seconds)
    {
        timeInGame = seconds;
    }
    public void SetPlayerWinStrike(int strike)
    {
        winStrike = strike;
    }
    public void SetPlayerBestWinStrike(int strike)
    {
        bestWinStrike = strike;
    }
    /// <summary>
    /// The one setter that recomputes gameMaster: 299 wins clears it, and 300 or more sets it.
    /// </summary>
    public void SetPlayerTotalWins(int wins)
    {
        totalWins = wins;
        if (totalWins >= 300)
        {
            gameMaster = true;
        }
        else
        {
            gameMaster = false;
        }
    }
    public void SetPlayerTotalDraws(int draws)
    {
        totalDraws = draws;
    }
    public void SetPlayerTotalLoses(int loses)
    {
        totalLoses = loses;
    }
    public void SetTotalCoinsCollected(int coins)
    {
        totalCoinsCollected = coins;
    }
    public void SetTotalDiamondsCollected(int diamonds)
    {
        totalDiamondsCollected = diamonds;
    }

    private void OnEnable()
    {
    }

    /// <summary>
    /// A draw counts as a played game and ends the current win streak, but leaves bestWinStrike
    /// alone.
    /// </summary>
    public void PlayerDraw()
    {
        totalDraws++;
        winStrike = 0;
        CheckPlayedGames();
    }

    /// <summary>
    /// The streak is raised before comparing, so with winStrike 4 and bestWinStrike 4 a win leaves
    /// both at 5. The win total and then the played total are reported, in that order.
    /// </summary>
    public void PlayerWon()
    {
        totalWins++;
        winStrike++;
        if (winStrike > bestWinStrike)
        {
            bestWinStrike = winStrike;
        }
        CheckWonGames();
        CheckPlayedGames();
    }

    public void PlayerLost()
    {
        totalLoses++;
        winStrike = 0;
        CheckPlayedGames();
    }

    /// <summary>
    /// Reports wins plus losses plus draws; when CustomEventsController.instance is null the count
    /// is simply not sent and nothing is retried.
    /// </summary>
    void CheckPlayedGames()
    {
        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.GamePlayed(totalWins + totalLoses + totalDraws);
        }
    }
    void CheckWonGames()
    {
        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.GameWon(totalWins);
        }
    }

    /// <summary>
    /// Adds in memory only; unlike IncreaceTotalCoinsCollected it neither writes PlayerPrefs nor
    /// triggers a PlayFab refresh.
    /// </summary>
    public void PlayerCollectedCoins(int coinsAmount)
    {
        totalCoinsCollected += coinsAmount;
    }

    public void PlayerCollectedDiamonds(int diamondsAmount)
    {
        totalDiamondsCollected += diamondsAmount;
    }

    /// <summary>
    /// PlayerPrefs is written on every call, but the refresh shares timeOfLastUpdate with the
    /// diamond method. For example, coins at 10 s refresh, diamonds at 12 s are skipped, and coins
    /// at 13.5 s refresh again. A skipped change waits for a later call that passes the check.
    /// </summary>
    public void IncreaceTotalCoinsCollected(int amount)
    {
        totalCoinsCollected += amount;
        PlayerPrefs.SetInt(prefsKeyTotalCoins, totalCoinsCollected);
        if (Time.realtimeSinceStartup - timeOfLastUpdate > 3f)
        {
            timeOfLastUpdate = Time.realtimeSinceStartup;
            UpdateStatsToPlayfab();
        }
    }

    private void UpdateStatsToPlayfab()
    {
        // Requires the controller to exist and report a PlayFab login; otherwise nothing happens,
        // yet the caller has already moved timeOfLastUpdate forward.
        if (PlayFabCustomController.instance != null && PlayFabCustomController.instance.isLogOnPlayfab)
        {
            PlayFabCustomController.instance.SetRefreshPlayerDataCompletly();
        }
    }

    /// <summary>
    /// Same as the coin method but for diamonds, sharing its throttle timestamp.
    /// </summary>
    public void IncreaceTotalDiamondsCollected(int amount)
    {
        totalDiamondsCollected += amount;
        PlayerPrefs.SetInt(prefsKeyTotalDiamonds, totalDiamondsCollected);
        if (Time.realtimeSinceStartup - timeOfLastUpdate > 3f)
        {
            timeOfLastUpdate = Time.realtimeSinceStartup;
            UpdateStatsToPlayfab();
        }
    }

    public string GetPlayerName()
    {
        return playerName;
    }
    public string GetPlayerSurname()
    {
        return playerSurname;
    }
    /// <summary>
    /// Never returns playerLocation itself: the value is passed through LocalizeCountry, and
    /// "Unknown" is returned when that instance is missing.
    /// </summary>
    public string GetPlayerLocation()
    {
        string localizedLocation = "Unknown";

        if (LocalizeCountry.instance != null)
        {
            localizedLocation = LocalizeCountry.instance.GetLocalizedCountry(playerLocation);
        }

        return localizedLocation;
    }

    public string GetPlayerAvatarURL()
    {
        return avatarURL;
    }

    public int GetPlayerLevel()
    {
        return currentLevel;
    }

    public int GetPlayerXP()
    {
        return currentXP;
    }

    public int GetPlayerBestWinStrike()
    {
        return bestWinStrike;
    }

    public int GetPlayerCurrentWinStrike()
    {
        return winStrike;
    }

    public int GetPlayerTotalWins()
    {
        return totalWins;
    }
    public int GetPlayerTotalDraws()
    {
        return totalDraws;
    }

    public int GetPlayerTotalLoses()
    {
        return totalLoses;
    }
    /// <summary>
    /// Sum of wins, losses and draws, the same count CheckPlayedGames reports.
    /// </summary>
    public int GetTotalPlayedGames()
    {
        return (totalWins + totalLoses + totalDraws);
    }

    public int GetPlayerDiamondsTotal()
    {
        return totalDiamondsCollected;
    }
    public int GetPlayerCoinsTotal()
    {
        return totalCoinsCollected;
    }

    public float GetPlayerTotalTimeInGame()
    {
        return timeInGame;
    }
    public bool IsMasterPlayer()
    {
        return gameMaster;
    }

    /// <summary>
    /// Fills the profile dialog's texts and flag. The win rate is wins times 100 over wins, losses
    /// and draws, rounded, so 7 wins, 2 losses and 1 draw show 70%.
    /// </summary>
    public void SetUserProfilePage(ProfilePageDialog dialog)
    {
        dialog.playerName.text = playerName;        
        dialog.bestWinStrike.text = bestWinStrike.ToString();                
        dialog.totalWins.text = totalWins.ToString();
        dialog.SetTimeSpent(timeInGame);
        Debug.Log("totalWins: " + totalWins );
        Debug.Log("totalLoses: " + totalLoses);
        int win_rate = 0;
        if(totalWins + totalLoses + totalLoses > 0)
        {
            win_rate = Mathf.RoundToInt(totalWins * 100f / (totalWins + totalLoses + totalDraws));
        }        
        dialog.winRate.text = win_rate.ToString() + "%";
        dialog.diamondsCollected.text = totalDiamondsCollected.ToString();
        dialog.coinsCollected.text = totalCoinsCollected.ToString();
        dialog.countryName.text = GetPlayerLocation();        
        dialog.countryFlagImage.sprite = flag;
    }

    /// <summary>
    /// Clears profile and statistics in this asset only: the PlayerPrefs totals are not touched,
    /// the level returns to 1, and avatarURL becomes "localAvatar0" rather than empty.
    /// </summary>
    public void ResetData()
    {
        playerName = string.Empty;
        bestWinStrike = 0;
        timeInGame = 0;
        totalLoses = 0;
        totalWins = 0;
        totalDraws = 0;
        totalDiamondsCollected = 0;
        totalCoinsCollected = 0;
        playerLocation = string.Empty;
        flag = null;
        playerSurname = string.Empty;
        currentLevel =1;
        currentXP =0;
        gameMaster = false;
        countryCode = string.Empty;
        avatarURL = "localAvatar0";
        winStrike = 0;
    }
}
