/*
 * Shows a splash while enabled and flags it in fakeLogInDialogActive; disabling clears both and
 * tells MainSceneFlowControll to continue.
 */
using UnityEngine;

public class FakeLoaderDialog : MonoBehaviour {

    public static bool fakeLogInDialogActive = false;

    public GameObject splash;

	void Start () {
		
	}

    private void OnEnable()
    {
        fakeLogInDialogActive = true;
        splash.SetActive(true);
    }

    private void OnDisable()
    {
        fakeLogInDialogActive = false;
        splash.SetActive(false);
        MainSceneFlowControll.instance.ContinueDialogClosed();
    }

    public void ContinueButtonClicked(){
        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.LogCustomEventWithAppsFlyer(CustomEventNames.play_btn_logged_in);
        }
        // Deactivating the grandparent also disables this object, which runs OnDisable and its
        // continue call.
        transform.parent.parent.gameObject.SetActive(false); 
    }
}
