/*
 * Keeps one shared set of dialog objects, indexed by number, and makes sure at most one of them is
 * being opened at a time. ShowDialog closes every active dialog and then activates the requested
 * one, and it ignores a request for the dialog it opened last. HideDim clears that memory when the
 * dimmer closes, so the same dialog can be opened again. Escape opens the quit dialog only when no
 * dialog and no spin screen is showing.
 */
using UnityEngine;

public class DialogsController : MonoBehaviour {

	public static DialogsController instance = null;
    public GameObject dimObject;
    /// <summary>
    /// Static flag that is true only while ShowDialog closes the other dialogs and activates the
    /// new one.
    /// </summary>
    public static bool isTurningOnDialogs;

	public Dialogs[] dialogs;
    /// <summary>
    /// Index of the dialog most recently opened by ShowDialog, or -1 after HideDim.
    /// </summary>
    private int lastDialog = -1;

    void Awake() {
        instance = this;
    }

    public void ShowDialog(int dialog) {

        // Repeated requests for the same index do nothing, even if that dialog has since closed,
        // until HideDim resets lastDialog to -1.
        if (lastDialog == dialog) {
            return;
        }
        lastDialog = dialog;
        isTurningOnDialogs = true;
        for (int i = 0; i < dialogs.Length; i++) {
            if (dialogs[i].gameObject.activeInHierarchy) {
                dialogs[i].CloseDialog();
            }
        }

		dialogs[dialog].gameObject.SetActive(true);
        isTurningOnDialogs = false;
    }

    public void CloseDialog(int dialogNum) {

        if (dialogs[dialogNum].gameObject.activeInHierarchy) {
            dialogs[dialogNum].CloseDialog();
        }
    }

    void Update()
    {
        
        bool dialogOpen = false;
        // This check is skipped while a native fullscreen view is up, so that view's own back
        // handling is not mixed with the quit dialog.
        if (Input.GetKeyUp(KeyCode.Escape) && !Constants.nativeFullscreenShown)
        {
            
            for (int i = 0; i < dialogs.Length; i++)
            {
                if (dialogs[i].gameObject.activeInHierarchy)
                {
                    Debug.Log("dialog open: " + dialogs[i].gameObject.name, dialogs[i].gameObject);
                    dialogOpen = true;
                }
            }

            // The spin-the-wheel screen is not one of the dialogs, so it is checked on its own to
            // block the quit dialog.
            if (SpinTheWheel.spinScreenActive) {
                dialogOpen = true;
            }

            if (!dialogOpen)
            {
                MainSceneFlowControll.instance.ShowQuitDialog();
            }
        }
    }

    public void ShowDim() {
        dimObject.GetComponent<MainDimController>().Show();
    }

    public void HideDim() {
        lastDialog = -1;
        dimObject.GetComponent<MainDimController>().Close();
    }
}
