/*
 * On enable, checks three coin thresholds; each one the balance exceeds and whose PlayerPrefs key
 * is unset raises the static promo flag and records its key.
 */
using UnityEngine;

public class BigPlayerBonusController : MonoBehaviour {
    public static bool showBigPlayerPromo;
    public static string activePromo = string.Empty;

    // Use this for initialization
    void OnEnable () {
        CheckBigPlayerPromo(10000);
        CheckBigPlayerPromo(30000);
        CheckBigPlayerPromo(50000);
    }

    private void CheckBigPlayerPromo(int amountToReach){
        string key = "BigPlayerReach"+amountToReach.ToString();
        if(!PlayerPrefs.HasKey(key) && amountToReach < Constants.currentCoinsAmount){
            showBigPlayerPromo = true;
            // Later checks overwrite this, so the highest qualifying threshold wins.
            activePromo = key;
        }
    }
}
