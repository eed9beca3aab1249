/*
 * Shows or hides the shop's notification icon from the shared special-offer flag, and refreshes it
 * each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShopSectionController : MonoBehaviour
{
    public static ShopSectionController instance;

    public GameObject notificationIco;

    private void Awake()
    {
        instance = this;
    }

    void OnEnable ()
    {
        RefreshIcon();
    }

    public void RefreshIcon ()
    {
        Debug.Log("RefreshIcon: " + Constants.specialOfferActive);
        notificationIco.SetActive( Constants.specialOfferActive );
    }
}
