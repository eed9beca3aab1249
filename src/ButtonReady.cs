/*
 * Only logs the click and calls no player controller.
 */
using UnityEngine;

public class ButtonReady : MonoBehaviour
{
    public void UserClickedOnMe()
    {
        Debug.Log("UserClickedOnMe");
    }

}
