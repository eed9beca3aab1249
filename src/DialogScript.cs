/*
 * Marks a dialog as open in MainSceneFlowControll.dialogShown while this object is enabled and
 * reports each showing to CustomEventsController when it exists.
 */
using UnityEngine;

public class DialogScript : MonoBehaviour {

    private void OnEnable()
    {
        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.DialogShown();
        }
        MainSceneFlowControll.dialogShown = true;
    }

    private void OnDisable()
    {
        MainSceneFlowControll.dialogShown = false;
    }
}
