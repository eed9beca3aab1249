/*
 * Closes a dialog by deactivating this object's parent, holder included.
 */
using UnityEngine;

public class FullDialogHolderController : MonoBehaviour {

    public void DialogDidClose(){
        transform.parent.gameObject.SetActive(false);
    }

}
