/*
 * Shown when the player lacks coins for balanceNeeded. It picks two adjacent coin packs sized to
 * the shortfall and sells them for diamonds. If the player lacks the diamonds, it opens the
 * missing-diamonds dialog and marks it as opened from here, so closing that dialog returns to this
 * one. Escape or the close button goes either to the video promotion or back to the pre-game
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopUpMissingCoinsDialog : MonoBehaviour {

	public CustomShopItemSO[] coinsInApps;
    public Text balanceText;
    /// <summary>
    /// Static, so callers set the required coin total before activating the dialog.
    /// </summary>
    public static int balanceNeeded = 550;
    private int firstInapp;

    public Text freeCoinsText;

    [Header("First InApp")]
    public Text amount1Text;
    public Text price1Text;

    [Header("Second InApp")]
    public Text amount2Text;
    public Text price2Text;

    private int firstSlotIndex;
    private int secondSlotIndex;

	void OnEnable () {
        MainOverlayController.instance.ShowBalanceOverlay();

        // Tells the promotion controller how many coins were needed, before
        // CloseMissingCoinsDialog asks it whether a promotion can be shown.
        WatchVideoPromotionController.instance.DidShowMissingCoins(balanceNeeded);

        SetInapps();
        SetFourHoursBonusText();
        // Replaces the #$ placeholder in the subtitle after a 0.02 second delay instead of during
        // OnEnable.
        Invoke("SetSubtitle", 0.02f);
    }

    private void SetSubtitle() {
        balanceText.text = balanceText.text.Replace("#$", balanceNeeded.ToString());
    }

    private void SetFourHoursBonusText() {

        string replaceString = "### free coins";

        int rewardValue = PricesController.instance.GetFourHoursReward();

        replaceString = replaceString.Replace("###", rewardValue.ToString());
        freeCoinsText.text = replaceString;
    }

	void SetInapps() {
        

        // Shortfall in coins. It can be zero or negative, in which case the loop picks pack 1.
        int difference = balanceNeeded - Constants.currentCoinsAmount;

        Debug.Log("balanceNeeded: " + balanceNeeded);
        Debug.Log("currentCoinsAmount: " + Constants.currentCoinsAmount);
        Debug.Log("diff: " + difference);

        // Starts at 1 and stops before the last index, so neither pack 0 nor the last pack is ever
        // chosen here. If no pack qualifies, the two largest packs are offered.
        firstInapp = coinsInApps.Length - 2;
        for (int i = 1; i < coinsInApps.Length - 1; i++) {
            if (coinsInApps[i].GetAmount() > difference) {
                firstInapp = i;
                break;
            }
        }

        if (firstInapp == (coinsInApps.Length - 1)) {
            firstInapp = coinsInApps.Length - 2;
        }
        // The second slot is always the pack right after the first. For example, with 6 packs
        // where pack 3 is the first above the shortfall, packs 3 and 4 are offered.
        SetFirstInApp(firstInapp);
        SetSecondInApp(firstInapp + 1);
    }

    private void SetFirstInApp(int index) {
        firstSlotIndex = index;
        amount1Text.text = coinsInApps[index].GetAmount().ToString();
        price1Text.text = coinsInApps[index].GetPrice().ToString();
    }

    private void SetSecondInApp(int index) {
        secondSlotIndex = index;
        amount2Text.text = coinsInApps[index].GetAmount().ToString();
        price2Text.text = coinsInApps[index].GetPrice().ToString();
    }

    public void BuyCoins(int slotArg) {

        // A slot argument of 1 selects the second slot, and any other value selects the first.
        int index = firstSlotIndex;
        if(slotArg == 1) {
            index = secondSlotIndex;
        }

        float diamondsNeeded = coinsInApps[index].GetPrice();
        int amount = coinsInApps[index].GetAmount();

        // The diamond price is truncated to an int. The purchase is identified by the pack's array
        // index, as in coinsPack2.
        if (CurrencyController.instance.CheckDiamondsAndPurchase("coinsPack" + index, (int)diamondsNeeded)) {
            Debug.Log("purchased coins " + amount);
            if (SoundManager.instance != null) {
                SoundManager.instance.PlaySoundWithDelay(SoundType.COLLECT_COINS, 0.1f);
            }
            
            CurrencyController.instance.IncreaseNumberOfCoins(amount);
        } else {
            // Before showing the diamonds dialog, this passes on the diamond price as that
            // dialog's required balance and records where it came from.
            TopUpMissingDiamondsDialog.balanceNeeded = (int)diamondsNeeded;
            TopUpMissingDiamondsDialog.openedFrom = TopUpDiamondsOpenedFrom.TopUpCoins;
            MainSceneFlowControll.instance.ShowMissingDiamondsDialog();
        }
    }

    void Update() {
		if (Input.GetKeyUp (KeyCode.Escape) && !Constants.nativeFullscreenShown) {
			CloseMissingCoinsDialog();            
		}
	}

	public void CloseMissingCoinsDialog() {

        // The video promotion takes precedence over returning to the pre-game dialog for the
        // stored room.
        if (WatchVideoPromotionController.instance.CanShowPromo()) {
            WatchVideoPromotionController.instance.FinalStep();
        } else {
            MainSceneFlowControll.instance.ShowPreGameplayDialog(PreGameplayDialog.roomToOpen);
        }
	}

    public void MoreOptions() {
        ShopDialog.openedFrom = ShopOpenedFrom.TopUpCoins;
        MainSceneFlowControll.instance.ShowShopDialog (true);
    }
    

    void OnDisable() {
        MainOverlayController.instance.HideBalanceOverlay();
    }
}
