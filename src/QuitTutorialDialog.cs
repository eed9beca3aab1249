/*
 * Leaves the tutorial by storing scene 2 as the destination, then loading scene 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QuitTutorialDialog : MonoBehaviour
{


    void Start( )
    {

    }

    public void QuitToMainMenu( )
    {
        Debug.Log("QuitTutorialToMainMenu");

        BetweenScenesController.sceneToLoad = 2;
        SceneManager.LoadScene(1);

    }

}
