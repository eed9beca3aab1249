/*
 * Loads the next scene only after two signals that may arrive in either order. Each public call
 * sets its flag and calls LaunchTheGame, which acts once both are set: it stores 2 in
 * BetweenScenesController.sceneToLoad, then loads scene 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FakeLoaderScreen : MonoBehaviour
{
	public static FakeLoaderScreen instance;

    private bool communicationFinished;

    private bool animationFinished;

	private void Awake()
	{
		instance = this;
	}

    public void CommunicationFinished()
    {
        communicationFinished = true;
        LaunchTheGame();
    }

    public void AnimationFinished()
    {
        animationFinished = true;
        LaunchTheGame();
    }

    void LaunchTheGame()
    {
        if (animationFinished && communicationFinished)
        {
            BetweenScenesController.sceneToLoad = 2;
            SceneManager.LoadScene(1);
        }
    }

    
}
