/*
 * Each frame after movement, moves every movingObjs entry to the HUD-camera world point that lies
 * under the screen position of the same-index fixedObjs entry as seen by panCam. The two arrays
 * must match by index.
 */
using UnityEngine;

public class ControllBuildingsColliders : MonoBehaviour {

	public Camera panCam;
	public Camera hudCam;

	public Transform[] fixedObjs;
	public Transform[] movingObjs;

	void LateUpdate () {
		for( int i = 0; i < fixedObjs.Length; i++ ) {
			FixPosition(i);
		}
	}

	void FixPosition (int index) {
		Vector3 screenPos = panCam.WorldToScreenPoint (fixedObjs [index].position);
		movingObjs [index].position = hudCam.ScreenToWorldPoint (screenPos);
	}
}
