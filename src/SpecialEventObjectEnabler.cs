/*
 * Hides its GameObject whenever it is enabled while the linked event asset is inactive.
 */
using UnityEngine;

public class SpecialEventObjectEnabler : MonoBehaviour
{
    public SpecialEventsSO specialEventsSo;

    private void OnEnable()
    {
        if (!specialEventsSo.isEventActive)
        {
            gameObject.SetActive(false);
        }
    }
}
