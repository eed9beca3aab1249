/*
 * Shows one of two marks for an input field: yellow while selected, red for one second after an
 * error. Select and Deselect record the selection so that the timed HideError can restore the
 * right mark.
 */
using UnityEngine;

public class InputFieldMarksController : MonoBehaviour
{
    public GameObject yellowMark;
    public GameObject redMark;
    private bool selected = false;

    public void Select()
    {
        selected = true;
        yellowMark.SetActive(true);
        redMark.SetActive(false);
    }

    public void Deselect()
    {
        selected = false;
        yellowMark.SetActive(false);
        redMark.SetActive(false);
    }

    public void ShowError()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.ERROR, 0);
        }
        redMark.SetActive(true);
        yellowMark.SetActive(false);
        // Each call schedules its own HideError. A second error within the second is cleared when
        // the earlier timer fires.
        Invoke("HideError", 1f);
    }

    void HideError()
    {
        redMark.SetActive(false);
        // Yellow comes back only if the field was not deselected during the error second.
        if (selected)
        {
            yellowMark.SetActive(true);
        }
    }


    // Update is called once per frame
    void Update()
    {

    }
}
