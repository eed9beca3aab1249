/*
 * Maps a progress value to the fill of a masked image and the rotation of a notch. Both are
 * derived from the same fill amount, so they move together.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeProgressHelper : MonoBehaviour
{
    public Image maskFillImage;
    public Transform notchPivot;

    [Range(0, 1f)]
    public float testAmount = 1f;

    public void SetProgress(float progress)
    {
        // Input below 0.178 is raised to it, so the fill never drops below 0.822 × 0.178 ≈ 0.146;
        // 1 gives a fill of 0.822.
        progress = Mathf.Clamp(progress, 0.178f, 1f);

        float calcNeededFill = 0.822f * progress;
        maskFillImage.fillAmount = calcNeededFill;

        // The angle falls by about 360 degrees per unit of fill from about 270 at zero fill.
        // Example: fill 0.822 gives about -25.9 degrees; fill 0.146 gives about 217.3 degrees.
        float angle = calcNeededFill * (-359.90475f) + 269.9524f;
        notchPivot.rotation = Quaternion.Euler(0, 0, angle);
    }
}
