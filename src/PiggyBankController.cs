using UnityEngine;

/// <summary>
/// Keeps the piggy bank: a share of every coin and diamond win is saved here, kept in PlayerPrefs
/// and on PlayFab, and paid out when the bank is broken after its purchase.
/// </summary>
public class PiggyBankController : MonoBehaviour
{
    public static PiggyBankController instance;

    public int currentCoinsInPiggy;
    public int currentDiamondsInPiggy;

    /// <summary>
    /// Percent of a win that goes into the bank, rounded up, so any win adds at least one.
    /// </summary>
    public int percentOfWin = 10;

    string prefsKeyForPiggyCoins = "PiggyCoinsAmount";
    string prefsKeyForPiggyDiamonds = "PiggyDiamondsAmount";

    void Awake()
    {
        instance = this;
        currentCoinsInPiggy = PlayerPrefs.GetInt(prefsKeyForPiggyCoins, 0);
        currentDiamondsInPiggy = PlayerPrefs.GetInt(prefsKeyForPiggyDiamonds, 0);
    }

    public void IncreaceCoins(int amount)
    {
        SetCoins(currentCoinsInPiggy + GetShare(amount));
        RefreshCurrentOnPlayfab();
    }

    public void IncreaceDiamonds(int amount)
    {
        SetDiamonds(currentDiamondsInPiggy + GetShare(amount));
        RefreshCurrentOnPlayfab();
    }

    int GetShare(int amount)
    {
        return Mathf.CeilToInt(amount * percentOfWin / 100f);
    }

    public void SetCoins(int coins)
    {
        currentCoinsInPiggy = coins;
        PlayerPrefs.SetInt(prefsKeyForPiggyCoins, currentCoinsInPiggy);
    }

    public void SetDiamonds(int diamonds)
    {
        currentDiamondsInPiggy = diamonds;
        PlayerPrefs.SetInt(prefsKeyForPiggyDiamonds, currentDiamondsInPiggy);
    }

    public void RefreshCurrentOnPlayfab()
    {
        if (PlayFabCustomController.instance != null)
        {
            PlayFabCustomController.instance.SetPlayerDataForPiggyBank(currentCoinsInPiggy, currentDiamondsInPiggy);
        }
    }

    public void BreakPiggyBank()
    {
        Debug.Log("BreakPiggyBank coins: " + currentCoinsInPiggy + " diamonds: " + currentDiamondsInPiggy);
        CurrencyController.instance.IncreaseNumberOfCoins(currentCoinsInPiggy);
        CurrencyController.instance.IncreaseNumberOfDiamonds(currentDiamondsInPiggy);
        SetCoins(0);
        SetDiamonds(0);
        PlayerPrefs.Save();
        RefreshCurrentOnPlayfab();
    }
}
