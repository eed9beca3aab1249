/*
 * Animates the first two children of a card group toward fixed per-slot local positions, rotations
 * and a shared scale each frame. TalonController treats child 0 as the attacking card and child 1
 * as the defending one. A card far from its target height first travels pushed back along z, then
 * settles onto the exact spot and snaps once within 0.01.
 */
using UnityEngine;

public class TalonGroup : MonoBehaviour
{
    public Vector3[] positions;
    public Vector3[] rotations;
    public float scale;
    public float minDistance = 0.01f;

    public float extrudeAmount = 0.5f;

    // Update is called once per frame
    void Update()
    {
        int childsCount = transform.childCount;
        if (childsCount == 0) return;
        // Only two slots are animated, so positions and rotations need at least two entries when
        // two children exist.
        for (int i = 0; i < childsCount && i < 2; i++)
        {
            // While the height gap exceeds minDistance, the card aims at a point extrudeAmount
            // nearer on z, so with 0.5 it moves half a unit toward the camera side of the slot.
            if (Mathf.Abs(transform.GetChild(i).localPosition.y - positions[i].y) > minDistance)
            {
                Vector3 toExtrude = positions[i];
                toExtrude.z -= extrudeAmount;

                // The rate scales with frame time; at 60 fps, 7 × 1/60 moves about 12% of the
                // remaining gap per frame.
                transform.GetChild(i).localPosition = Vector3.Lerp(transform.GetChild(i).localPosition, toExtrude, Time.deltaTime * 7f);
            }
            else if (Vector3.Distance(transform.GetChild(i).localPosition, positions[i]) > 0.01f)
            {
                transform.GetChild(i).localPosition = Vector3.Lerp(transform.GetChild(i).localPosition, positions[i], Time.deltaTime * 10f);
            }
            else
            {
                // Snapping ends the endless approach that lerping alone would leave.
                transform.GetChild(i).localPosition = positions[i];
            }

            transform.GetChild(i).localRotation = Quaternion.Lerp(transform.GetChild(i).localRotation, Quaternion.Euler(rotations[i]), Time.deltaTime * 7f);
            transform.GetChild(i).localScale = Vector3.Lerp(transform.GetChild(i).localScale, new Vector3(scale, scale, scale), Time.deltaTime * 7f);
        }
    }
}
