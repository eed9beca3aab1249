/*
 * MovePin plays the spin pin sound through the shared sound manager instance.
 */
using UnityEngine;

public class SpinWheelPivot : MonoBehaviour {

	public void MovePin()
    {
        SoundManager.instance.PlaySound(SoundType.SPIN_PIN);
    }
}
