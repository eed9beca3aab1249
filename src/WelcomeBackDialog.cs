/*
 * Shows and grants a welcome-back coin reward whose amount comes from the price controller based
 * on the static reward type. Collecting it writes PlayerPrefs markers for that type and adds the
 * coins.
 */
using UnityEngine;
using UnityEngine.UI;

public class WelcomeBackDialog : MonoBehaviour {

    public enum WelcomeBackRewardType {Churn = 0, After3Days = 1, After7Days = 2};

    public Text rewardText;
    private int rewardAmount = 1000;

    public static WelcomeBackRewardType rewardType = WelcomeBackRewardType.Churn;

    void OnEnable () {
        // Reads rewardType when the dialog is enabled, so it must be set before activation.
        rewardAmount = PricesController.instance.GetWelcomeReward(rewardType);
        rewardText.text = "+" + rewardAmount.ToString();
	}

    public void CollectReward() {

        if (rewardType == WelcomeBackRewardType.Churn) {
            PlayerPrefs.SetString("ChurnRewardAwarded", "aaa");
        } else if (rewardType == WelcomeBackRewardType.After3Days) {
            PlayerPrefs.SetString("Day3RewardAwarded", "aaa");
        } else if (rewardType == WelcomeBackRewardType.After7Days) {
            // The 7-day reward also writes the 3-day marker, so both markers are set after it is
            // collected.
            PlayerPrefs.SetString("Day3RewardAwarded", "aaa");
            PlayerPrefs.SetString("Day7RewardAwarded", "aaa");
        }

        CurrencyController.instance.IncreaseNumberOfCoins(rewardAmount);
    }
}
