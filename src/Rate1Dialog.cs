/*
 * Runs the first rating prompt. It logs an event when shown and sends Yes to the flow controller's
 * rate-yes dialog. No and Escape both go to its rate-no dialog, each logging its own event first.
 */
using UnityEngine;

public class Rate1Dialog : MonoBehaviour
{
    private void OnEnable()
    {
        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.LogCustomEvent(CustomEventNames.Rate_Do_You_Like);
        }
    }


    // Update is called once per frame
    void Update()
    {
        // Escape counts as a No answer, so it logs the same event and opens the same follow-up.
        if (Input.GetKeyUp(KeyCode.Escape) && !Constants.nativeFullscreenShown)
        {
            NoButtonClicked();
        }
    }

    public void YesButtonClicked()
    {
        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.LogCustomEvent(CustomEventNames.Rate_I_like);
        }

        MainSceneFlowControll.instance.ShowRateYesDialog();
    }

    public void NoButtonClicked()
    {
        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.LogCustomEvent(CustomEventNames.Rate_I_dont_like);
        }
        MainSceneFlowControll.instance.ShowRateNoDialog();
    }
}
