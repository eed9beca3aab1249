/*
 * Asks whether the player knows the rules: yes hides the buttons and opens the short rules dialog,
 * while no hides them, swaps the messages and loads scene 5 after a pause. Both answers are logged
 * when CustomEventsController exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class KnowTheRulesDialog : MonoBehaviour {

    public GameObject yesButton;
    public GameObject noButton;
    public GameObject message1;
    public GameObject message2;

	void Start () {
		
	}

    public void LogCustomEvent(CustomEventNames eventName){
        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.LogCustomEvent(eventName);
        }
    }

    public void UserClickedYes(){
        LogCustomEvent(CustomEventNames.Know_TheRules_Yes);
        yesButton.SetActive(false);
        noButton.SetActive(false);
        MainSceneFlowControll.instance.ShowShortRulesDialog();
    }

    public void UserClickedNo()
    {
        LogCustomEvent(CustomEventNames.Know_TheRules_No);
        yesButton.SetActive(false);
        noButton.SetActive(false);
        StartCoroutine("GoToTutorial");
    }

    /// <summary>
    /// Shows the second message for 3 seconds, tells MixerController the dialog closed when it
    /// exists, then loads build index 5.
    /// </summary>
    IEnumerator GoToTutorial(){
        message1.SetActive(false);
        message2.SetActive(true);
        yield return new WaitForSeconds(3f);
        if (MixerController.instance != null){
            MixerController.instance.DialogClosed();
        }
        SceneManager.LoadScene(5);
        
    }
}
