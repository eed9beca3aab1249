/*
 * OK shows the win/lose dialog, then closes this one through the Dialogs component two levels up.
 */
using UnityEngine;

public class OpponentLeftDialog : MonoBehaviour {

    public GameObject winLoseDialog;

	void Start () {
		
	}

    public void OkButtonClicked(){
        winLoseDialog.SetActive(true);
        transform.parent.parent.GetComponent<Dialogs>().CloseDialog();
    }
}
