/*
 * Switches the linked input between masked and plain text, and does nothing when no field is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class TogglePasswordField : MonoBehaviour
{
    public InputField passwordInput;

    public void ToggleInputType()
    {
        if (passwordInput != null)
        {
            // Any content type other than Password, not only Standard, switches to Password.
            if (passwordInput.contentType == InputField.ContentType.Password)
            {
                passwordInput.contentType = InputField.ContentType.Standard;
            }
            else
            {
                passwordInput.contentType = InputField.ContentType.Password;
            }

            // Refreshes the displayed label so the new masking shows at once.
            passwordInput.ForceLabelUpdate();
        }
    }
}
