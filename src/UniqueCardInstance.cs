/*
 * Holds one card's suit and value, both -1 until set, and passes a click to the ServerPlayer or
 * ClientPlayer PlayerControllerInstance; a static playerID of 0 picks the server object and any
 * other value the client.
 */
using Facebook.MiniJSON;
using UnityEngine;

public class UniqueCardInstance : MonoBehaviour
{

    [HideInInspector]
    public int suit = -1;
    [HideInInspector]
    public int value = -1;

    public void UserClickedOnMe()
    {
        Debug.Log("UserClickedOnMe");

        if (PlayerControllerInstance.playerID == 0)
        {
            Debug.Log("ServerPlayer clicked on card");
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerInstance>().ClickedOnCard(suit, value);
        }
        else
        {
            Debug.Log("ClientPlayer clicked on card");
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerInstance>().ClickedOnCard(suit, value);
        }
    }
}
