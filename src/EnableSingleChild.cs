/*
 * Switches on one child of this object and remembers its index so that disabling turns it off
 * again; enabling picks a random child unless onlyDisableChildren is set, and callers can pick a
 * random or a given child.
 */
using UnityEngine;

public class EnableSingleChild : MonoBehaviour
{
    public bool onlyDisableChildren;
    /// <summary>
    /// Stays -1 until a child is chosen, and OnDisable skips that case.
    /// </summary>
    private int activeChild = -1;
    private void OnEnable()
    {
        if (!onlyDisableChildren)
        {
            activeChild = Random.Range(0, transform.childCount);
            transform.GetChild(activeChild).gameObject.SetActive(true);
        }
    }

    public int EnableSpecificShild()
    {
        activeChild = Random.Range(0, transform.childCount);
        transform.GetChild(activeChild).gameObject.SetActive(true);
        return activeChild;

    }
    
    public void EnableChild(int child)
    {
        activeChild = child;
        transform.GetChild(activeChild).gameObject.SetActive(true);
    }

    private void OnDisable()
    {
        if (activeChild < 0)
        {
            return;
        }

        transform.GetChild(activeChild).gameObject.SetActive(false);
    }
}
