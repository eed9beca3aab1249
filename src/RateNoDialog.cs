/*
 * Runs the negative-rating feedback panel. Send logs an event, submits the typed text and closes.
 * Close and Escape just close. Closing goes through the Dialogs component two levels up the
 * hierarchy, so dim, sound and animation are handled there.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateNoDialog : MonoBehaviour
{
    public Text feedbackText;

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

    public void SendFeedbackButtonClicked()
    {
        // With empty feedback nothing happens: no event, no message, and the panel stays open.
        if (!string.IsNullOrEmpty(feedbackText.text))
        {

            if (CustomEventsController.instance != null)
            {
                CustomEventsController.instance.LogCustomEvent(CustomEventNames.Rate_feedback_sent);
            }
            FirebaseCustomController.instance.SendRateMessage(feedbackText.text);
            CloseDialog();
        }
    }

    public void CloseButtonClicked()
    {
        CloseDialog();
    }

    void CloseDialog()
    {
        // Requires a Dialogs component on the grandparent; the panel must sit two levels below it.
        transform.parent.parent.GetComponent<Dialogs>().CloseDialog();
    }
}
