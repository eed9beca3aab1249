/*
 * Runs the positive-rating panel. The rate button logs an event, asks Communication to perform the
 * Rate action and closes. Closing, from either button or Escape, is delegated to the Dialogs
 * component on the grandparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateYesDialog : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && !Constants.nativeFullscreenShown)
        {
            CloseDialog();
        }
    }

    public void RateButtonClicked()
    {
        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.LogCustomEvent(CustomEventNames.Rate_5_stars_on_Google_Play);
        }
        Communication.instance.DoMiscellaneousEvent(MiscellaneousEvents.Rate);
        CloseDialog();
    }

    public void CloseButtonClicked()
    {
        CloseDialog();
    }

    void CloseDialog()
    {
        transform.parent.parent.GetComponent<Dialogs>().CloseDialog();
    }
}
