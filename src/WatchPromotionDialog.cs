/*
 * Offers a coin reward for watching a rewarded video ad. The watch button asks Communication to
 * play the video, and VideoWatchedForPromotion awards the coins. Both that path and closing then
 * close the enclosing dialog and open the pre-game dialog for the stored room.
 */
using UnityEngine;
using UnityEngine.UI;

public class WatchPromotionDialog : MonoBehaviour {

    public static WatchPromotionDialog instance;

    public Text balanceText;
    public static int amountToAward = 800;

    void Start() {
        // Set in Start rather than Awake, so instance stays null until this object has run its
        // first frame.
        instance = this;
    }

    void Update() {
        if (Input.GetKeyUp(KeyCode.Escape) && !Constants.nativeFullscreenShown) {
            ClosePromoDialog();
        }
    }

    void OnEnable() {
        MainOverlayController.instance.ShowBalanceOverlay();
        Invoke("SetSubtitle", 0.02f);
    }

    private void SetSubtitle() {
        balanceText.text = balanceText.text.Replace("*#*", amountToAward.ToString());
    }

    public void WatchButtonClicked() {
        if (Communication.instance != null) {
            Communication.instance.ShowVideoAds("video_promotion");
        }
    }

    public void VideoWatchedForPromotion() {
        WatchVideoPromotionController.instance.VideoWatched();
        CurrencyController.instance.IncreaseNumberOfCoins(amountToAward);
        // The enclosing Dialogs component is expected two levels up in the transform hierarchy.
        transform.parent.parent.GetComponent<Dialogs>().CloseDialog();
        MainSceneFlowControll.instance.ShowPreGameplayDialog(PreGameplayDialog.roomToOpen);
    }

    public void ClosePromoDialog() {
        transform.parent.parent.GetComponent<Dialogs>().CloseDialog();
        MainSceneFlowControll.instance.ShowPreGameplayDialog(PreGameplayDialog.roomToOpen);
    }
}
