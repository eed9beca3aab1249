/*
 * Shown when the player lacks diamonds. It offers two diamond packs for real-money purchase
 * through the Communication bridge. The first pack is sized to the shortfall, and the second is
 * always the pack second from last. The static openedFrom value decides where closing returns to,
 * and it is reset to Main on disable, so each opener must set it again before showing the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopUpMissingDiamondsDialog : MonoBehaviour {

    public static TopUpDiamondsOpenedFrom openedFrom;
	public CustomShopItemSO[] diamondsInApps;
	public Text balanceText;
	/// <summary>
	/// Static, so callers set the required diamond count before activating the dialog.
	/// </summary>
	public static int balanceNeeded = 5;
    private int firstInapp;

    public static TopUpMissingDiamondsDialog instance;
    [HideInInspector]
    public bool screenIsActive;

	[Header("First InApp")]
    public Text amount1Text;
    public Text price1Text;

    private int firstSlotIndex;
    private int secondSlotIndex;

	[Header("Second InApp")]
    public Text amount2Text;
    public Text price2Text;

    void Awake() {
        instance = this;
    }

	void OnEnable () {
        MainOverlayController.instance.ShowBalanceOverlay();
        SetInapps();
        screenIsActive = true;
        Invoke("SetSubtitle", 0.02f);
    }

    private void SetSubtitle() {
        balanceText.text = balanceText.text.Replace("#$", balanceNeeded.ToString());
    }

	void SetInapps() {

		int difference = balanceNeeded - Constants.currentDiamondsAmount;
        // Keeps the last index from 1 to Length - 3 whose previous pack is below the difference, so
        // the first slot is the smallest pack that covers it (at most Length - 3), or pack 0.
        firstInapp = 0;
        for (int i = 1; i < diamondsInApps.Length - 2; i++) {
            if (difference > diamondsInApps[i - 1].GetAmount()) {
                firstInapp = i;
            }
        }

		SetFirstInApp(firstInapp);
		// Example with 6 packs: the loop checks indexes 1 to 3, so the first slot is pack 0 to 3
		// and the second slot is always pack 4.
		SetSecondInApp(diamondsInApps.Length - 2);
	}

	private void SetFirstInApp(int index) {
        firstSlotIndex = index;
		amount1Text.text = diamondsInApps[index].GetAmount().ToString();
        price1Text.text = diamondsInApps[index].GetPriceText();
	}

	private void SetSecondInApp(int index) {
        secondSlotIndex = index;
		amount2Text.text = diamondsInApps[index].GetAmount().ToString();
        price2Text.text = diamondsInApps[index].GetPriceText();
	}

	public void BuyDiamonds(int slotArg) {
        
        int index = firstSlotIndex;
        if(slotArg == 1) {
            index = secondSlotIndex;
        }

        // Passes the pack's array index, not the slot number. The purchase result comes back later
        // through DiamondsBought.
        Communication.instance.BuyDiamonds(index);
	}

    /// <summary>
    /// The argument is used as an index into diamondsInApps, so it must be a pack index and not 0
    /// or 1 for a slot.
    /// </summary>
    public void DiamondsBought(int slot) {
        
        int amount = diamondsInApps[slot].GetAmount();
        CurrencyController.instance.IncreaseNumberOfDiamonds(amount);

        if (SoundManager.instance != null) {
            SoundManager.instance.PlaySoundWithDelay(SoundType.COLLECT_COINS, 0.1f);
        }
    }

    void Update() {
		if (Input.GetKeyUp (KeyCode.Escape) && !Constants.nativeFullscreenShown) {
			CloseMissingDiamondsDialog();            
		}
	}

	public void CloseMissingDiamondsDialog() {
        // The return target depends on openedFrom: the coins dialog, the shop, or otherwise the
        // pre-game dialog for the stored room.
        if(openedFrom == TopUpDiamondsOpenedFrom.TopUpCoins) {
            MainSceneFlowControll.instance.ShowMissingCoinsDialog();
        } else if(openedFrom == TopUpDiamondsOpenedFrom.Shop) {
            MainSceneFlowControll.instance.ShowShopDialog(true);
        }else {
            MainSceneFlowControll.instance.ShowPreGameplayDialog(PreGameplayDialog.roomToOpen);
        }
	}

    public void MoreOptions() {
        // When opened from the shop, the shop is reopened as if from the main screen instead of
        // being tagged as coming from this dialog.
        if(openedFrom == TopUpDiamondsOpenedFrom.Shop) {
            ShopDialog.openedFrom = ShopOpenedFrom.Main;
        }else {
            ShopDialog.openedFrom = ShopOpenedFrom.TopUpDiamonds;
        }
        MainSceneFlowControll.instance.ShowShopDialog (false);
    }

    void OnDisable() {
        MainOverlayController.instance.HideBalanceOverlay();
        openedFrom = TopUpDiamondsOpenedFrom.Main;
        screenIsActive = false;
    }
}
