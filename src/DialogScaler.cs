/*
 * Start is empty, so the component does nothing when attached.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogScaler : MonoBehaviour {

    void Start()
    {
    }

}
