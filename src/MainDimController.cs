/*
 * Shows or hides a dim overlay by setting the Animator bool showDim on this object, which needs an
 * Animator.
 */
using UnityEngine;

public class MainDimController : MonoBehaviour {

    public void Show(){
        Debug.Log("MainDimController show");
        GetComponent<Animator>().SetBool("showDim", true);
    }

    public void Close(){
        Debug.Log("MainDimController Close");
        GetComponent<Animator>().SetBool("showDim", false);
    }
}
