/*
 * Retries the connection check on each TryAgain press and switches check method by how many
 * presses came before.
 */
using UnityEngine;

public class ConnectionLostDialog : MonoBehaviour
{
    int counter = 0;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void TryAgain()
    {
        counter++;
        if (CustomTimeController.instance != null)
        {
            // Presses one and two take the else branch, and from the third press on
            // CheckConnectionkFromDialog is used; the counter still rises when no time controller
            // exists.
            if(counter > 2)
            {
                CustomTimeController.instance.CheckConnectionkFromDialog();
            }
            else
            {
                CustomTimeController.instance.CheckConnectionkFromDialogYandex();
            }
        }
    }
}
