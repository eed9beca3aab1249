/*
 * Keeps at most one entry of screens active: ShowScreen deactivates all of them and then activates
 * the chosen index, while CloseAllScreens deactivates all.
 */
using UnityEngine;

public class ScreensController : MonoBehaviour {

    public Screens[] screens;
    /// <summary>
    /// -1 means no screen is shown.
    /// </summary>
    public int activeScreen = -1;

    public void ShowScreen(int screen)
    {
        activeScreen = screen;
        for (int i = 0; i < screens.Length; i++)
        {
            screens[i].gameObject.SetActive(false);
        }

        // screen must be a valid index into screens.
        screens[screen].gameObject.SetActive(true);
    }

    public void CloseAllScreens()
    {
        activeScreen = -1;
        for (int i = 0; i < screens.Length; i++)
        {
            screens[i].gameObject.SetActive(false);
        }
    }
}
