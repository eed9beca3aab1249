/*
 * Offers a video ad for a wheel spin, with the static spinFromMainScene choosing between the
 * main-scene and spin-again cases. The watch button requests the spin_main or spin_again
 * placement, and VideoWatchedForSpin routes the reward to MainSceneFlowControll or SpinTheWheel,
 * then closes the dialog through the Dialogs component two levels up.
 */
using UnityEngine;

public class PreSpinDialog : MonoBehaviour {

    public static PreSpinDialog instance;
    public static bool spinFromMainScene = true;

    private void Start()
    {
        instance = this;
    }

    public void WatchButtonClicked(){
        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.LogCustomEvent(CustomEventNames.lucky_spin_rw_watch_btn);
        }
        if (spinFromMainScene){
            if (Communication.instance != null)
            {
                Communication.instance.ShowVideoAds("spin_main");
            }
        } else{
            if (Communication.instance != null)
            {
                Communication.instance.ShowVideoAds("spin_again");
            }
        }
    }

    public void VideoWatchedForSpin(){
        if (spinFromMainScene){
            MainSceneFlowControll.instance.VideoWatchedForSpin();
        } else{
            SpinTheWheel.instance.VideoWatchedForSpin();
        }
        transform.parent.parent.GetComponent<Dialogs>().CloseDialog();
    }
}
