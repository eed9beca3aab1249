/*
 * Error dialog whose OK button reactivates the win/lose dialog and closes its own dialog
 * container.
 */
using UnityEngine;

public class SomethingIsWrongDialog : MonoBehaviour
{
    public GameObject winLoseDialog;

    void Start()
    {

    }

    public void OkButtonClicked()
    {
        winLoseDialog.SetActive(true);
        transform.parent.parent.GetComponent<Dialogs>().CloseDialog();
    }
}
