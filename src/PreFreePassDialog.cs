/*
 * The watch button requests the freePass video ad when Communication exists, then enters the room
 * through preGameplayDialog right away; Escape reopens the pre-game dialog for the current room.
 */
using UnityEngine;

public class PreFreePassDialog : MonoBehaviour {

    public PreGameplayDialog preGameplayDialog;

    public void WatchButtonClicked(){
        if (Communication.instance != null)
        {
            Communication.instance.ShowVideoAds("freePass");
        }
        preGameplayDialog.FreePassVideoWatched();
    }

	void Update () {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            MainSceneFlowControll.instance.ShowPreGameplayDialog(PreGameplayDialog.roomToOpen);
        }
	}
}
