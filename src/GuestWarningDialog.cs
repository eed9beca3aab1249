/*
 * Start and Update are empty, so the component adds no behaviour of its own.
 */
using UnityEngine;

public class GuestWarningDialog : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
