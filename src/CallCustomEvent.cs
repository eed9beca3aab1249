/*
 * Forwards the configured event name to the shared CustomEventsController and does nothing when
 * that controller has no instance. The shop_enter_btn event goes to ShopEnterBtn instead of the
 * generic logger.
 */
using UnityEngine;

public class CallCustomEvent : MonoBehaviour
{
    public CustomEventNames eventName;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void LogCustomEvent()
    {
        if (CustomEventsController.instance != null)
        {
            if(eventName == CustomEventNames.shop_enter_btn)
            {
                CustomEventsController.instance.ShopEnterBtn();
            }
            else
            {
                CustomEventsController.instance.LogCustomEvent(eventName);
            }
        }
    }
}
