/*
 * Configures the room entry dialog for the room index in roomToOpen, which must be set before it
 * is enabled. On enable it shows the balance overlay, takes coin or diamond costs and rewards from
 * that room's RoomSettingsSO, and shows the free pass button instead of the play button when the
 * room has one active. Entering logs the room and opens matchmaking; disabling hides the overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreGameplayDialog : MonoBehaviour {

    /// <summary>
    /// Shared index into roomSettings and roomNameTexts; both arrays need an entry for it.
    /// </summary>
    public static int roomToOpen = 0;

    [Header("Rooms")]
    public RoomSettingsSO[] roomSettings;

    [Header("Texts")]
    public GameObject[] roomNameTexts;
    public Text enterText;
    public Text rewardText;

    // privatne promenljive
    private int amountToEnter;
    private int rewardAmount;

    private RoomSettingsSO currentSettings;

    public GameObject coin1;
    public GameObject coin2;
    public GameObject diamond1;
    public GameObject diamond2;

    public GameObject normalButton;
    public GameObject freePassButton;

    /// <summary>
    /// When true, a failed purchase check still lets the player in.
    /// </summary>
    public bool allowEnter;

    private void OnEnable(){
        MainOverlayController.instance.ShowBalanceOverlay();
        // An index outside roomSettings throws here, after the overlay is already shown.
        currentSettings = roomSettings[roomToOpen];
        SetRoomTitle();
        if (currentSettings.IsDiamondEntering()){
            amountToEnter = currentSettings.GetDiamondsEnter();
            rewardAmount = currentSettings.GetDiamondsReward();
            SetDiamondsRoom(amountToEnter, rewardAmount, currentSettings.GetPlayersCount());
        } else{
            amountToEnter = currentSettings.GetCoinsEnter();
            rewardAmount = currentSettings.GetCoinsReward();
            SetCoinsRoom(amountToEnter, rewardAmount, currentSettings.GetPlayersCount());
        }

        if (currentSettings.IsFreePassActive()){
            SetFreePass();
        } else{
            DisableFreePass();
        }
    }

    public void LogCustomEvent(CustomEventNames eventName){
        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.LogCustomEvent(eventName);
        }
    }

    /// <summary>
    /// The free pass button enters directly after logging, with no ad.
    /// </summary>
    public void FreePassClicked(){
        LogCustomEvent(CustomEventNames.Free_Pass_Collected);
        FreePassVideoWatched();
    }

    public void FreePassVideoWatched(){
        // Marks the free pass as used in PlayerPrefs, then enters with no charge.
        PlayerPrefs.SetString("freePassUsed", "aaa");
        EnterRoom();
    }
    void SetFreePass()
    {
        normalButton.SetActive(false);
        freePassButton.SetActive(true);
    }

    void DisableFreePass()
    {
        normalButton.SetActive(true);
        freePassButton.SetActive(false);
    }

    void SetRoomTitle()
    {
        for (int i = 0; i < roomNameTexts.Length; i++)
        {
            if (i == roomToOpen)
            {
                roomNameTexts[i].SetActive(true);
            }
            else
            {
                roomNameTexts[i].SetActive(false);
            }
        }
    }

    void SetDiamondsRoom(int enter, int reward, int peopleInRoom)
    {
        enterText.text = enter.ToString();
        rewardText.text = reward.ToString();
        EnableDiamonds();
    }

    void SetCoinsRoom(int enter, int reward, int peopleInRoom)
    {
        enterText.text = enter.ToString();
        rewardText.text = reward.ToString();
        EnableCoins();
    }

    void EnableCoins()
    {
        coin1.SetActive(true);
        coin2.SetActive(true);
        diamond1.SetActive(false);
        diamond2.SetActive(false);
    }

    void EnableDiamonds()
    {
        coin1.SetActive(false);
        coin2.SetActive(false);
        diamond1.SetActive(true);
        diamond2.SetActive(true);
    }


    public void PlayButtonClicked(){
        if (currentSettings.IsDiamondEntering()){
			// The purchase check runs first, so with allowEnter true CheckDiamondsAndPurchase
			// still runs and the player enters either way. When the check fails and allowEnter is
			// false, the needed amount is handed to the matching top-up dialog before it opens.
			if (CurrencyController.instance.CheckDiamondsAndPurchase("enterRoom", amountToEnter) || allowEnter) {
                EnterRoom();
            } else{
				TopUpMissingDiamondsDialog.balanceNeeded = amountToEnter;
                MainSceneFlowControll.instance.ShowMissingDiamondsDialog();
            }
        } else{
			if (CurrencyController.instance.CheckCoinsAndPurchase("enterRoom", amountToEnter) || allowEnter) {
                EnterRoom();
            }
            else
            {
                TopUpMissingCoinsDialog.balanceNeeded = amountToEnter;
                MainSceneFlowControll.instance.ShowMissingCoinsDialog();
            }
        }
    }

    void EnterRoom()
    {
		Debug.Log("enter room");

        // Every entry is reported to EnteredRoom; the switch then adds a per-room event, with
        // rooms 3, 6 and 7 using dedicated controller methods and any index outside 0 to 7 logging
        // nothing extra.
        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.EnteredRoom(roomToOpen);
        }

		switch (roomToOpen){
           
        case 0:
				LogCustomEvent(CustomEventNames.Player_Entered_Room_0);
				break;
			case 1:
				LogCustomEvent(CustomEventNames.Player_Entered_Room_1);
				break;
			case 2:
				LogCustomEvent(CustomEventNames.Player_Entered_Room_2);
				break;
        case 3:
            if (CustomEventsController.instance != null)
            {
                CustomEventsController.instance.PlayerEnteredRoom3();
            }
            break;
			case 4:
				LogCustomEvent(CustomEventNames.Player_Entered_Room_4);
				break;
			case 5:
				LogCustomEvent(CustomEventNames.Player_Entered_Room_5);
				break;
        case 6:
            if (CustomEventsController.instance != null)
            {
                CustomEventsController.instance.PlayerEnteredRoom6();
            }
            break;
        case 7:
            if (CustomEventsController.instance != null)
            {
                CustomEventsController.instance.PlayerEnteredRoom7();
            }
            break;
		}

        // Matchmaking opens whatever the room index.
        MainSceneFlowControll.instance.ShowMatchMakingDialog();
    }

    private void OnDisable()
    {
        MainOverlayController.instance.HideBalanceOverlay();
    }
}
