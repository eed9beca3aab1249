/*
 * Passes a click on the give button to the PlayerControllerDurak on the local player's object.
 * PlayerControllerDurak.playerID decides which object: 0 selects ServerPlayer and any other value
 * selects ClientPlayer.
 */
using UnityEngine;

public class ButtonGive : MonoBehaviour
{
    public void UserClickedOnMe()
    {
        Debug.Log("UserClickedOnMe");

        if (PlayerControllerDurak.playerID == 0)
        {
            Debug.Log("ServerPlayer clicked on card");
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().ClickedOnGive();
        }
        else
        {
            Debug.Log("ClientPlayer clicked on card");
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().ClickedOnGive();
        }
    }

}
