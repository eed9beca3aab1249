/*
 * Tracks coin and diamond balances. The real coin amount lives in Constants, is persisted to
 * PlayerPrefs and is mirrored to PlayFab when that controller exists, and purchases go through the
 * Check...AndPurchase methods. Update animates the shown counts toward the Constants values in
 * shrinking steps and fires a change event on each step for listeners. Diamonds keep a second
 * static count that purchases check and debit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class CurrencyController : MonoBehaviour {
    public static CurrencyController instance;

    /// <summary>
    /// Debited by DecreaseNumberOfDiamonds; a diamond purchase needs both this count and
    /// Constants.currentDiamondsAmount to cover the price.
    /// </summary>
    public static int actualNumberOfDiamonds;

    /// <summary>
    /// Displayed values, moved step by step toward the Constants balances in Update rather than set
    /// directly.
    /// </summary>
    public int currentlyShownCoins;
    public int currentlyShownDiamonds;

    /// <summary>
    /// Time of the last display step for each currency; a new step needs more than 0.01 s since the
    /// last one.
    /// </summary>
    float lastCoinsStepTime;
    float lastDiamondsStepTime;

    string prefsKeyForCoins = "CurrentCoinsAmount";
    string prefsKeyForDiamonds = "CurrentDiamondsAmount";

    public UnityEvent CoinsCountChanged;
    public UnityEvent DiamondsCountChanged;

    public UserSettingsSO userSettings;

    void Awake(){
        instance = this;
    }
	void Start () {
	}

    void OnDisable(){
        PlayerPrefs.SetInt(prefsKeyForCoins, Constants.currentCoinsAmount);
        PlayerPrefs.SetInt(prefsKeyForDiamonds, Constants.currentDiamondsAmount);
    }

    void Update () {
        // Step size shrinks with the gap and always stays below it, so the shown value never
        // passes the target. Example from 0 to 1000: +400 twice to 800, +10 until the gap is 100,
        // +5 until it is 10, then +1.
        if(currentlyShownCoins < Constants.currentCoinsAmount && Time.time - lastCoinsStepTime > 0.01f){
            lastCoinsStepTime = Time.time;
            if(Constants.currentCoinsAmount - currentlyShownCoins > 80000){
                currentlyShownCoins += 50000;
            } else if(Constants.currentCoinsAmount - currentlyShownCoins > 8000){
                currentlyShownCoins += 5000;
            } else if(Constants.currentCoinsAmount - currentlyShownCoins > 1500){
                currentlyShownCoins += 1300;
            } else if(Constants.currentCoinsAmount - currentlyShownCoins > 500){
                currentlyShownCoins += 400;
            } else if(Constants.currentCoinsAmount - currentlyShownCoins > 100){
                currentlyShownCoins += 10;
            } else if(Constants.currentCoinsAmount - currentlyShownCoins > 10){
                currentlyShownCoins += 5;
            } else {
                currentlyShownCoins += 1;
            }
            CoinsCountChanged.Invoke();
        } else if(currentlyShownCoins > Constants.currentCoinsAmount && Time.time - lastCoinsStepTime > 0.01f){
            lastCoinsStepTime = Time.time;
            if(currentlyShownCoins - Constants.currentCoinsAmount > 80000){
                currentlyShownCoins -= 50000;
            } else if(currentlyShownCoins - Constants.currentCoinsAmount > 8000){
                currentlyShownCoins -= 5000;
            } else if(currentlyShownCoins - Constants.currentCoinsAmount > 1500){
                currentlyShownCoins -= 1300;
            } else if(currentlyShownCoins - Constants.currentCoinsAmount > 500){
                currentlyShownCoins -= 400;
            } else if(currentlyShownCoins - Constants.currentCoinsAmount > 100){
                currentlyShownCoins -= 10;
            } else if(currentlyShownCoins - Constants.currentCoinsAmount > 10){
                currentlyShownCoins -= 5;
            } else {
                currentlyShownCoins -= 1;
            }
            CoinsCountChanged.Invoke();
        }
        // Diamonds use the same scheme with steps of 400, 50, 5 and 1; a gap of 120 takes one +50
        // step, then +5 steps until the gap is 10, then +1 steps.
        if(currentlyShownDiamonds < Constants.currentDiamondsAmount && Time.time - lastDiamondsStepTime > 0.01f){
            lastDiamondsStepTime = Time.time;
            if(Constants.currentDiamondsAmount - currentlyShownDiamonds > 500){
                currentlyShownDiamonds += 400;
            } else if(Constants.currentDiamondsAmount - currentlyShownDiamonds > 100){
                currentlyShownDiamonds += 50;
            } else if(Constants.currentDiamondsAmount - currentlyShownDiamonds > 10){
                currentlyShownDiamonds += 5;
            } else {
                currentlyShownDiamonds += 1;
            }
            DiamondsCountChanged.Invoke();
        } else if(currentlyShownDiamonds > Constants.currentDiamondsAmount && Time.time - lastDiamondsStepTime > 0.01f){
            lastDiamondsStepTime = Time.time;
            if(currentlyShownDiamonds - Constants.currentDiamondsAmount > 500){
                currentlyShownDiamonds -= 400;
            } else if(currentlyShownDiamonds - Constants.currentDiamondsAmount > 100){
                currentlyShownDiamonds -= 50;
            } else if(currentlyShownDiamonds - Constants.currentDiamondsAmount > 10){
                currentlyShownDiamonds -= 5;
            } else {
                currentlyShownDiamonds -= 1;
            }
            DiamondsCountChanged.Invoke();
        }
    }

    /// <summary>
    /// Writes the coin balance without PlayerPrefs.Save, unlike IncreaseNumberOfCoins.
    /// </summary>
    public void CoinsBalanceChanged(){
        PlayerPrefs.SetInt(prefsKeyForCoins, Constants.currentCoinsAmount);
    }

    public void DiamondsBalanceChanged(){
        PlayerPrefs.SetInt(prefsKeyForDiamonds, Constants.currentDiamondsAmount);
    }

  

    /// <summary>
    /// Reports and totals the full amount, then caps the stored balance at 99999999, persists it
    /// with Save and sends the uncapped amount to PlayFab if the controller is present. Example:
    /// 99999990 plus 20 stores 99999999.
    /// </summary>
    public void IncreaseNumberOfCoins(int noCoins){
        CustomEventsController.instance.CoinsEarned(noCoins);
        userSettings.IncreaceTotalCoinsCollected(noCoins);
        int newCoins = Constants.currentCoinsAmount + noCoins;
        if(newCoins > 99999999){
            newCoins = 99999999;
        }
        Constants.currentCoinsAmount = newCoins;

        PlayerPrefs.SetInt(prefsKeyForCoins, Constants.currentCoinsAmount);
        PlayerPrefs.Save();
        if(PlayFabCustomController.instance != null){
            PlayFabCustomController.instance.AddInGameCurrency(Constants.coinsCurrencyID, noCoins);
        }
    }

   

    /// <summary>
    /// Does no balance check of its own; CheckCoinsAndPurchase checks before calling it.
    /// </summary>
    public void DecreaseNumberOfCoins(int noCoins){
        Constants.currentCoinsAmount -= noCoins;

        PlayerPrefs.SetInt(prefsKeyForCoins, Constants.currentCoinsAmount);

        if(PlayFabCustomController.instance != null){
            PlayFabCustomController.instance.SubtractInGameCurrency(Constants.coinsCurrencyID, noCoins);
        }
    }

    /// <summary>
    /// Succeeds when the price equals the balance, leaving 0; on failure nothing changes.
    /// </summary>
    public bool CheckCoinsAndPurchase(string itemToPurchase, int noCoins){
        if(noCoins <= Constants.currentCoinsAmount){
            if(CustomEventsController.instance != null){
                CustomEventsController.instance.CoinsSpent(itemToPurchase, noCoins);
            }
            DecreaseNumberOfCoins(noCoins);
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Posts the amount as a statistic on the weekly leaderboard; the coin balance is not changed
    /// here.
    /// </summary>
    public void CoinsEarnedInGame(int amount){
        if(PlayFabCustomController.instance != null){
            PlayFabCustomController.instance.UpdatePlayerStatistics("Durak Weekly Leaderboard", 1, amount);
        }
    }


    public void DiamondsEarnedInGame(int amount){
        IncreaseNumberOfDiamonds(amount);
    }

    /// <summary>
    /// Changes no balance in this class; it records the total, logs the event and credits PlayFab
    /// when the controller exists.
    /// </summary>
    public void IncreaseNumberOfDiamonds(int noDiamants){
        userSettings.IncreaceTotalDiamondsCollected(noDiamants);
        CustomEventsController.instance.DiamondsEarned(noDiamants);

        if(PlayFabCustomController.instance != null){
            PlayFabCustomController.instance.AddInGameCurrency(Constants.diamondsCurrencyID, noDiamants);
        }
    }

    /// <summary>
    /// Lowers only the static count, not Constants.currentDiamondsAmount, and notifies PlayFab if
    /// it is present.
    /// </summary>
    public void DecreaseNumberOfDiamonds(int noDiamonds){
        actualNumberOfDiamonds -= noDiamonds;
        if(PlayFabCustomController.instance != null){
            PlayFabCustomController.instance.SubtractInGameCurrency(Constants.diamondsCurrencyID, noDiamonds);
        }
    }

    /// <summary>
    /// Needs both counts to cover the price; for example, 50 in Constants but 30 in
    /// actualNumberOfDiamonds rejects a 40 diamond item.
    /// </summary>
    public bool CheckDiamondsAndPurchase(string itemToPurchase, int noDiamants){
        if((noDiamants <= Constants.currentDiamondsAmount) && (noDiamants <= actualNumberOfDiamonds)){
            if(CustomEventsController.instance != null){
                CustomEventsController.instance.DiamondsSpent(itemToPurchase, noDiamants);
            }
            DecreaseNumberOfDiamonds(noDiamants);
            return true;
        } else {
            return false;
        }
    }
}
