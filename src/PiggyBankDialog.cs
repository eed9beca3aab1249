/*
 * Shows the piggy bank's price and stored coins and diamonds, starts the break purchase through
 * Communication and plays the break when BreakPiggyBankPurchased is called. The static instance is
 * set in Awake, so it points to the last dialog that woke.
 */
using UnityEngine;
using UnityEngine.UI;

public class PiggyBankDialog : MonoBehaviour {

    public static PiggyBankDialog instance;

    public GameObject dialogWrap;
    public CustomShopItemSO piggyItemInapp;

    public Text priceText;
    public Text coinsInBankText;
    public Text diamondsInBankText;

    public Animator piggyAnimator;

    [SerializeField]
    private int startingAmount = 1000;

    private int currentAmount = 1000;
    private int currentAmountDiamonds = 5;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable(){
        dialogWrap.SetActive(true);
        priceText.text = piggyItemInapp.GetPriceText();
        currentAmount = PiggyBankController.instance.currentCoinsInPiggy;
        coinsInBankText.text = currentAmount.ToString();
        currentAmountDiamonds = PiggyBankController.instance.currentDiamondsInPiggy;
        diamondsInBankText.text = currentAmountDiamonds.ToString();
        if (Communication.instance != null)
        {
            Communication.instance.CheckSavedPurchases();
        }
    }

    public void BreakPiggyBankClicked()
    {
        if (Communication.instance != null){
            Communication.instance.BreakPiggyBank();
        }
    }

    public void BreakPiggyBankPurchased(){
        // Hides the dialog content, plays the break animation and sound, schedules the close after
        // 5.8 seconds and lets PiggyBankController handle the break.
        piggyAnimator.SetTrigger("Break"); 
        dialogWrap.SetActive(false);
        if (SoundManager.instance != null){
            SoundManager.instance.PlaySoundWithDelay(SoundType.BREAK_PIGGY_BANK, 0f);
        }
        Invoke("ClosePiggyDialog", 5.8f);
        if (PiggyBankController.instance != null){
            PiggyBankController.instance.BreakPiggyBank();
        }
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (!Constants.nativeFullscreenShown){
                ClosePiggyDialog();
            }
        }
    }


    public void ClosePiggyDialog(){
        Debug.Log("ClosePiggyDialog");
        transform.parent.parent.GetComponent<Dialogs>().CloseDialog();
    }

    private void OnDisable()
    {
        // Cancels a pending close so a scheduled ClosePiggyDialog cannot run after the dialog was
        // closed another way, such as Escape.
        CancelInvoke("ClosePiggyDialog");
    }


}
