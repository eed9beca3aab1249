/*
 * Refreshlayer copies the configured sorting layer name and order onto this object's Renderer.
 */
using UnityEngine;

public class SetLayer : MonoBehaviour
{
    public int sortingOrder = 0;
    public string layerName = "Default";

    public void Refreshlayer()
    {
        transform.GetComponent<Renderer>().sortingLayerName = layerName;
        transform.GetComponent<Renderer>().sortingOrder = sortingOrder;
    }
}
