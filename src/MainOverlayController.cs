using UnityEngine;

/// <summary>
/// Shows and hides the balance bar over the dialogs that spend or sell currency.
/// </summary>
public class MainOverlayController : MonoBehaviour
{
    public static MainOverlayController instance;

    public GameObject balanceOverlay;

    void Awake()
    {
        instance = this;
    }

    public void ShowBalanceOverlay()
    {
        balanceOverlay.SetActive(true);
    }

    public void HideBalanceOverlay()
    {
        balanceOverlay.SetActive(false);
    }
}
