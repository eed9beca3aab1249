/*
 * Forwards the go button to Communication's update-game event.
 */
using UnityEngine;

public class ForcedUpdateScreen : MonoBehaviour {

    public void GoButtonClicked(){
        Communication.instance.DoMiscellaneousEvent(MiscellaneousEvents.UpdateGame);
    }
}
