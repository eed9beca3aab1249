/*
 * Shared behaviour for a dialog object: enabling it plays an open sound and, if it owns the dim,
 * shows the dim and tells the mixer. CloseDialog reverses this and either fires a close animation
 * or deactivates the object. Escape calls CloseDialog unless a native fullscreen view is up.
 */
using UnityEngine;

public class Dialogs : MonoBehaviour
{
    public bool controllDim = false;
    public bool controllEscapeButton = true;
    public bool playAnimation = true;

    [Header("Sounds")]
    public bool playOpenSound = true;
    public bool playCloseSound = true;

    public void CloseDialog()
    {
        Debug.Log("CloseDialog");
        if (playCloseSound && SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.DIALOG_CLOSE, 0);
        }
        // The dim is hidden only when no dialogs are being turned on, so a dialog closing while
        // another opens leaves the dim shown.
        if (controllDim && !DialogsController.isTurningOnDialogs)
        {
            Debug.Log("turning dim off " + gameObject.name);
            DialogsController.instance.HideDim();
            if (MixerController.instance != null)
            {
                MixerController.instance.DialogClosed();
            }
        }
        if (playAnimation)
        {
            Debug.Log("CloseDialog anim");
            // With animation on, this object stays active here; the only close step taken is the
            // "CloseDialog" trigger on the first child's Animator.
            transform.GetChild(0).GetComponent<Animator>().SetTrigger("CloseDialog");
        }
        else
        {
            Debug.Log("CloseDialog no anim");
            gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        if (playOpenSound && SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.DIALOG_OPEN, 0);
        }

        if (controllDim)
        {
            Debug.Log("turning dim on " + gameObject.name);
            DialogsController.instance.ShowDim();
            if (MixerController.instance != null)
            {
                MixerController.instance.DialogShown();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && controllEscapeButton && !Constants.nativeFullscreenShown)
        {
            CloseDialog();
        }
    }
}
