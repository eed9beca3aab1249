/*
 * Switches one room visual on the start screen between an open and a closed look, and starts or
 * stops its effects as it scrolls in and out of view. A room counts as closed when its roomIndex
 * is below PanCameraController.minimumActiveRoom. For example, with that value at 3, rooms 0 to 2
 * get the closed sign, a grey 0.4 tint, hidden extras, a frozen animator and a disabled room sign.
 * Unity's renderer visibility callbacks forward to whatever IEffectsController component sits on
 * effectsController.
 */
using UnityEngine;

/// <summary>
/// Pali i gasi efekte na vizuelu prostorija na pocetnom ekranu
/// </summary>
public class ToogleEffectsObject : MonoBehaviour {
    public int roomIndex;
    public GameObject effectsController;
    public SpriteRenderer[] tintObjects;
    public GameObject[] inactiveObjectsWhenRoomClosed;
    public Animator effectsAnimator;
    public SetRoomData roomDataSetter;

    public GameObject closedSign;

    public void CheckAndDisableEffectsForRoom()
    {
        if (roomIndex < PanCameraController.minimumActiveRoom)
        {
            closedSign.SetActive(true);
        }
        else
        {
            closedSign.SetActive(false);
        }

        if (roomIndex < PanCameraController.minimumActiveRoom)
        {
            closedSign.SetActive(true);



            // Deactivating the effects holder also halts any coroutine its effect script was
            // running.
            effectsController.SetActive(false);

            for (int i = 0; i < tintObjects.Length; i++)
            {
                tintObjects[i].color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
            }

            for (int i = 0; i < inactiveObjectsWhenRoomClosed.Length; i++)
            {
                inactiveObjectsWhenRoomClosed[i].SetActive(false);
            }

            if (effectsAnimator != null)
            {
                // Speed 0 freezes the animation in place rather than resetting it, and the open
                // branch resumes it at speed 1.
                effectsAnimator.speed = 0.0f;
            }

            if (roomDataSetter != null)
            {
                roomDataSetter.RoomIsDisabled();
            }

        }
        else
        {
            closedSign.SetActive(false);

            effectsController.SetActive(true);

            for (int i = 0; i < tintObjects.Length; i++)
            {
                tintObjects[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }

            for (int i = 0; i < inactiveObjectsWhenRoomClosed.Length; i++)
            {
                inactiveObjectsWhenRoomClosed[i].SetActive(true);
            }

            if (effectsAnimator != null)
            {
                effectsAnimator.speed = 1.0f;
            }

            if (roomDataSetter != null)
            {
                roomDataSetter.RoomIsEnabled();
            }
        }

    }

    private void OnBecameVisible()
    {
        // Closed rooms never start their effects when scrolled into view.
        if (roomIndex < PanCameraController.minimumActiveRoom)
        {
            return;
        }

        // Rooms whose effects holder has no IEffectsController component are skipped.
        if (effectsController.GetComponent<IEffectsController>() != null)
        {
            effectsController.GetComponent<IEffectsController>().ShowEffects();
        }
    }

    private void OnBecameInvisible()
    {
        // Hiding runs whether the room is open or closed, cancelling any delayed show still
        // pending.
        if (effectsController.GetComponent<IEffectsController>() != null)
        {
            effectsController.GetComponent<IEffectsController>().HideEffects();
        }
    }
}
