/*
 * Runs the shop screen: diamond packs bought through the platform, coin packs bought with
 * diamonds, and a rewarded video that grants coins. Awake publishes the instance, and Start fills
 * the diamond prices, reorders items for buyers and polls video-ad readiness every second.
 * BuyCoins spends diamonds through CurrencyController or sends the player to the top-up dialog,
 * while DiamondsBought credits a finished platform purchase. The static openedFrom decides where
 * CloseShop returns; OnDisable resets it to Main and also turns off the particles and the balance
 * overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopDialog : MonoBehaviour
{
    public static ShopDialog instance = null;

    void Awake( )
    {
        instance = this;
    }

    [HideInInspector]
    public bool screenIsActive;

    public CustomShopItemSO[] coinsInApps;
    public CustomShopItemSO[] diamondsInApps;
    public Text[] diamondsPricesTexts;
    public Text oldPriceSpecialText;

    public GameObject coinsSection;
    public GameObject diamondsSection;

    public static ShopOpenedFrom openedFrom;

    public GameObject[] coinsParticles;

    public FirebaseConfigSO firebaseConfigSo;
    // Start is called before the first frame update
    void Start( )
    {
        SetPrices();

        if (firebaseConfigSo.IsBuyer())
        {
            InvertShop();
        }

        // Polling starts at once and repeats every second, so the video button follows
        // Constants.hasVideoAdsReady within about a second.
        InvokeRepeating("SetVideoSettings", 0.0f, 1.0f);
    }

    private void SetVideoSettings()
    {
        if (Constants.hasVideoAdsReady)
        {
            videoAdsActive.SetActive(true);
            videoAdsInactive.SetActive(false);
        }
        else
        {
            videoAdsActive.SetActive(false);
            videoAdsInactive.SetActive(true);
        }
    }

    public void PlayVideoAds()
    {
        if (Constants.hasVideoAdsReady)
        {
            Communication.instance.ShowVideoAds("shop_dialog");
        }
        else
        {
            // When no ad is ready, the button switches to its inactive look at once instead of
            // waiting for the next poll.
            videoAdsActive.SetActive(false);
            videoAdsInactive.SetActive(true);
        }
    }

    public void VideoWatched()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.COLLECT_COINS, 0.1f);
        }

        // Shows particle 6 and credits a fixed 400 coins, independent of any shop item.
        coinsParticles[6].SetActive(true);
        Debug.Log("video purchased coins 400");
        CurrencyController.instance.IncreaseNumberOfCoins(400);
    }

    private void SetPrices( )
    {
        // Pairs each price text with the diamond item at the same index, so diamondsInApps must be
        // at least as long as diamondsPricesTexts; the special offer's old price shows item 2's
        // price.
        for (int i = 0; i < diamondsPricesTexts.Length; i++)
        {
            diamondsPricesTexts[i].text = diamondsInApps[i].GetPriceText();
        }

        oldPriceSpecialText.text = diamondsInApps[2].GetPriceText();
    }

    public void LogCustomEvent( CustomEventNames eventName )
    {
        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.LogCustomEvent(eventName);
        }
    }

    private void InvertShop( )
    {
        Transform coinItems = coinsSection.transform.GetChild(0);
        Transform diamondItems = diamondsSection.transform.GetChild(0);

        // Moves the last child into each position from 1 onward, reversing all but the first item,
        // so A B C D becomes A D C B. The diamond loop starts at 0 and reverses every item.
        for (int i = 1; i < coinItems.childCount; i++)
        {
            coinItems.GetChild(coinItems.childCount - 1).SetSiblingIndex(i);
        }

        for (int i = 0; i < diamondItems.childCount; i++)
        {
            diamondItems.GetChild(diamondItems.childCount - 1).SetSiblingIndex(i);
        }
    }

    private void OnEnable( )
    {
        // The special offer is shown only if Constants.specialOfferActive holds when the shop
        // opens.
        specialOfferSection.SetActive(Constants.specialOfferActive);

        MainOverlayController.instance.ShowBalanceOverlay();
        screenIsActive = true;
    }

    public GameObject specialOfferSection;

    public void EnableSection( bool coins )
    {
        if (coins)
        {
            LogCustomEvent(CustomEventNames.shop_coins_screen_imp);

            coinsSection.SetActive(true);
            diamondsSection.SetActive(false);
        }
        else
        {
            LogCustomEvent(CustomEventNames.shop_diamonds_screen_imp);

            // Switching to diamonds hides any coin purchase particles still active.
            for (int i = 0; i < coinsParticles.Length; i++)
            {
                coinsParticles[i].SetActive(false);
            }

            coinsSection.SetActive(false);
            diamondsSection.SetActive(true);
        }
    }

    public void BuyCoins( int slot )
    {
        float price = coinsInApps[slot].GetPrice();
        int itemAmount = coinsInApps[slot].GetAmount();

        // The diamond price is truncated to int for both the purchase check and the top-up amount,
        // so 10.9 charges 10. The purchase key is built from the slot, for example coinsPack3.
        if (CurrencyController.instance.CheckDiamondsAndPurchase("coinsPack" + slot, (int)price))
        {
            ConversionToCoinsSuccessful(slot);

            coinsParticles[slot].SetActive(true);

            Debug.Log("purchased coins " + itemAmount);

            CurrencyController.instance.IncreaseNumberOfCoins(itemAmount);
        }
        else
        {
            // These statics are set before the dialog is shown, so it opens with the needed
            // balance and the shop recorded as its source.
            TopUpMissingDiamondsDialog.balanceNeeded = (int)price;
            TopUpMissingDiamondsDialog.openedFrom = TopUpDiamondsOpenedFrom.Shop;
            MainSceneFlowControll.instance.ShowMissingDiamondsDialog();
        }
    }

    private void ConversionToCoinsSuccessful( int slot )
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.COLLECT_COINS, 0.1f);
        }

        // Slots without a case, beyond 5, still play the sound but log no event.
        switch (slot)
        {
            case 0:
                LogCustomEvent(CustomEventNames.Conversion_1500_coins_10_purchased);
                break;
            case 1:
                LogCustomEvent(CustomEventNames.Conversion_7500_coins_50_purchased);
                break;
            case 2:
                LogCustomEvent(CustomEventNames.Conversion_18000_coins_120_purchased);
                break;
            case 3:
                LogCustomEvent(CustomEventNames.Conversion_30000_coins_200_purchased);
                break;
            case 4:
                LogCustomEvent(CustomEventNames.Conversion_75000_coins_500_purchased);
                break;
            case 5:
                LogCustomEvent(CustomEventNames.Conversion_150000_coins_1000_purchased);
                break;

        }
    }

    public void BuyDiamonds( int slot )
    {
        // Diamonds are not credited here; DiamondsBought adds them.
        Communication.instance.BuyDiamonds(slot);
    }

    public void DiamondsBought( int slot )
    {
        int diamondAmount = diamondsInApps[slot].GetAmount();

        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.COLLECT_COINS, 0.1f);
        }

        CurrencyController.instance.IncreaseNumberOfDiamonds(diamondAmount);

        // A purchase in slot 6 also hides the special offer section.
        if (slot == 6)
        {
            specialOfferSection.SetActive(false);
        }
    }

    void Update( )
    {
        // Escape closes the shop only when no native fullscreen view is up.
        if (Input.GetKeyUp(KeyCode.Escape) && !Constants.nativeFullscreenShown)
        {
            CloseShop();
        }
    }

    public void CloseShop( )
    {
        LogCustomEvent(CustomEventNames.shop_exit_x_btn);

        // Main closes the dialog through the container two levels up. Both top-up sources return
        // to the pre-game dialog for PreGameplayDialog.roomToOpen, and the coins path first offers
        // the video promotion when it can be shown.
        if (openedFrom == ShopOpenedFrom.Main)
        {
            transform.parent.parent.SendMessage("CloseDialog");
        }
        else if (openedFrom == ShopOpenedFrom.TopUpCoins)
        {
            if (WatchVideoPromotionController.instance.CanShowPromo())
            {
                WatchVideoPromotionController.instance.FinalStep();
            }
            else
            {
                MainSceneFlowControll.instance.ShowPreGameplayDialog(PreGameplayDialog.roomToOpen);
            }
        }
        else if (openedFrom == ShopOpenedFrom.TopUpDiamonds)
        {
            MainSceneFlowControll.instance.ShowPreGameplayDialog(PreGameplayDialog.roomToOpen);
        }
    }

    private void OnDisable( )
    {
        for (int i = 0; i < coinsParticles.Length; i++)
        {
            coinsParticles[i].SetActive(false);
        }

        MainOverlayController.instance.HideBalanceOverlay();

        // Resets the source, so the next opening defaults to Main unless the opener sets it again.
        openedFrom = ShopOpenedFrom.Main;

        screenIsActive = false;
    }

    public GameObject videoAdsActive;
    public GameObject videoAdsInactive;
}
