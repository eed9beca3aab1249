/*
 * Lets the number keys 0 through 9 select card indices 0 through 9 on one assigned
 * PlayerManagerFinal, calling CardClicked when a key is released.
 */
using UnityEngine;

public class ManualControllFinal : MonoBehaviour
{
    /// <summary>
    /// Set in the Inspector; every key press goes to this one manager.
    /// </summary>
    public PlayerManagerFinal playerManager;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Each key is checked on its own, so several keys released in the same frame each call
        // CardClicked, lowest index first. GetKeyUp fires once per release, not while a key is
        // held.
        if (Input.GetKeyUp(KeyCode.Alpha0))
        {
            playerManager.CardClicked(0);
        }
        if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            playerManager.CardClicked(1);
        }
        if (Input.GetKeyUp(KeyCode.Alpha2))
        {
            playerManager.CardClicked(2);
        }
        if (Input.GetKeyUp(KeyCode.Alpha3))
        {
            playerManager.CardClicked(3);
        }
        if (Input.GetKeyUp(KeyCode.Alpha4))
        {
            playerManager.CardClicked(4);
        }
        if (Input.GetKeyUp(KeyCode.Alpha5))
        {
            playerManager.CardClicked(5);
        }
        if (Input.GetKeyUp(KeyCode.Alpha6))
        {
            playerManager.CardClicked(6);
        }
        if (Input.GetKeyUp(KeyCode.Alpha7))
        {
            playerManager.CardClicked(7);
        }
        if (Input.GetKeyUp(KeyCode.Alpha8))
        {
            playerManager.CardClicked(8);
        }
        if (Input.GetKeyUp(KeyCode.Alpha9))
        {
            playerManager.CardClicked(9);
        }
    }
}
