/*
 * Handles the in-game quit dialog: it either exits the application or leaves the match for the
 * menu flow after reporting the quit through PlayerLost.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QuitDialog : MonoBehaviour
{
    public UserSettingsSO playerSettings;

    void Start()
    {

    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void QuitToMainMenu()
    {
        Debug.Log("QuitToMainMenu");
        playerSettings.PlayerLost();

        if (HostJoinControll.instance != null)
        {
            HostJoinControll.instance.ExitMultiplayerGame();
        }

        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.LogCustomEvent(CustomEventNames.Player_Quit_Game);
        }

        // Set before scene 1 is loaded, so the value is already in place when that scene starts.
        BetweenScenesController.sceneToLoad = 2;

        if (Communication.instance != null)
        {
            Communication.instance.ShowInterstitial("game_over");
        }

        SceneManager.LoadScene(1);
    }
}
