/*
 * A room configuration asset: entry prices and rewards in coins or diamonds, experience gained, a
 * localization key for the name, a lock flag, and a free-pass flag that can change at runtime.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RoomSettings", menuName = "CardTemplate/RoomSettings", order = 1)]
public class RoomSettingsSO : ScriptableObject
{
   [Header("BasicSettings")]
    public bool isLocked = false;
    [SerializeField] private string localizationKey;
    [SerializeField] private int xpAmount;
    [SerializeField] private int activePlayersCount;
    [SerializeField] private int activePlayersMaxCount;

    [Header("CoinsSettings")]
    [SerializeField] private int coinsEnteringPrice;
    [SerializeField] private int coinsRewardAmount;

    [Header("DiamondsSettings")]
    [SerializeField] private int diamondsEnteringPrice = 0;
    [SerializeField] private int diamondsRewardAmount = 0;
    [SerializeField] bool freePassActive = false;


    public string GetRoomNameKey()
    {
        return localizationKey;
    }

    public int GetPlayersCount()
    {
        // Random.Range with int arguments excludes the maximum, so 10 and 15 give 10 to 14, and
        // equal bounds return that value; each call gives a new number.
        return Random.Range(activePlayersCount, activePlayersMaxCount);        
    }
    public int GetCoinsEnter()
    {
        return coinsEnteringPrice;
    }

    public int GetCoinsReward()
    {
        return coinsRewardAmount;
    }

    public int GetDiamondsEnter()
    {
        return diamondsEnteringPrice;
    }

    public int GetDiamondsReward()
    {
        return diamondsRewardAmount;
    }

    /// <summary>
    /// Diamond entry is reported only for a price above zero; zero or a negative price counts as no
    /// diamond entry.
    /// </summary>
    public bool IsDiamondEntering()
    {
        if (diamondsEnteringPrice > 0)
            return true;
        else
            return false;
    }
    public bool IsDiamondReward()
    {
        if (diamondsRewardAmount > 0)
            return true;
        else
            return false;
    }
    public int GetExperienceAmount()
    {
        return xpAmount;
    }
    public bool IsFreePassActive()
    {
        return freePassActive;
    }
    public void SetFreePass(bool act)
    {
        freePassActive = act;
    }
}
