/*
 * Tracks one door's locked and open state, keeps its sprite in step and reports each opening and
 * closing to Centre. Player clicks arrive through ClickLock and ClickDoor. The static methods
 * serve scripted events and act on the instance saved in Awake. SomeoneKnocks stores a one-shot
 * callback that runs when a click next opens the door, or through ApproachDoor if the door already
 * stands open. MayorLeavesDoor drops a callback that is still waiting and calls
 * Player.DisobeyMayorGameOver.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; every static method dereferences it, so a Door must have woken before any of
    /// them is called.
    /// </summary>
    private static Door instance;
    private bool isLocked = true;
    private bool isOpen = false;
    /// <summary>
    /// Pending knock callback; it is cleared right after it runs, so each knock fires it at most
    /// once.
    /// </summary>
    private System.Action openDoorAction;

    [SerializeField]
    private SpriteRenderer visual;

    private Sprite doorLocked;
    private Sprite doorClosed;
    private Sprite doorOpen;

    private void Awake()
    {
        instance = this;
    }

    public void ClickLock()
    {
        // Ignored while the door is open, so this path only toggles the lock on a closed door.
        if (!isOpen)
        {
            if (instance.isLocked)
            {
                instance.SetIsLockedAndUpdate(false);
                AudioManager.Play("doorUnlock");
            }
            else
            {
                instance.SetIsLockedAndUpdate(true);
                AudioManager.Play("doorLock");
            }
        }
    }

    public void ClickDoor()
    {
        if (instance.isLocked)
        {
            Dialogue.NewMessage(new string[] { "#f The door is locked." });
        }
        else
        {
            if (isOpen)
            {
                instance.SetIsOpenAndUpdate(false);
                Centre.DoorClosed();
                AudioManager.Play("doorClose");
            }
            else
            {
                instance.SetIsOpenAndUpdate(true);
                Centre.DoorOpened();
                AudioManager.Play("doorOpen");

                // Only the closed-to-open click consumes a waiting knock callback.
                if (openDoorAction != null)
                {
                    openDoorAction();
                    openDoorAction = null;
                }
            }
        }
    }

    /// <summary>
    /// Runs a waiting knock callback when the door is already open, since ClickDoor only fires it
    /// when the door goes from closed to open.
    /// </summary>
    public static void ApproachDoor()
    {
        if(instance.isOpen && instance.openDoorAction != null)
        {
            instance.openDoorAction();
            instance.openDoorAction = null;
        }
    }

    public static bool GetIsDoorLocked()
    {
        return instance.isLocked;
    }

    private void SetIsLockedAndUpdate(bool desiredState)
    {
        if(isOpen)
        {
            Debug.LogWarning("Trying to set lock state while door is open");
        }

        isLocked = desiredState;
        // This sprite choice only tells locked from closed; the open sprite is set by
        // SetIsOpenAndUpdate.
        visual.sprite = isLocked ? doorLocked : doorClosed;
    }

    private void SetIsOpenAndUpdate(bool desiredState)
    {
        if (isLocked)
        {
            Debug.LogWarning("Trying to set open state while door is locked");
        }

        isOpen = desiredState;
        visual.sprite = isOpen ? doorOpen : doorClosed;

        if (isOpen)
        {
            Centre.DoorOpened();
        }
        else
        {
            Centre.DoorClosed();
        }
    }

    public static void TheyUnlock()
    {
        instance.SetIsLockedAndUpdate(false);
        AudioManager.PlayOneShot("doorUnlock", Random.Range(0, 0.05f));
    }

    public static void TheyOpenDoor()
    {
        instance.SetIsOpenAndUpdate(true);
    }

    public static void SomeoneKnocks(System.Action openDoorAction)
    {
        AudioManager.Play("knock");
        instance.openDoorAction = openDoorAction;
    }

    /// <summary>
    /// Only a knock whose callback has not yet run leads to the game over; otherwise nothing
    /// happens.
    /// </summary>
    public static void MayorLeavesDoor()
    {
        if(instance.openDoorAction != null)
        {
            instance.openDoorAction = null;
            Player.DisobeyMayorGameOver();
        }
    }

    public static void NewSpriteSet(Sprite newDoorLocked, Sprite newDoorClosed, Sprite newDoorOpen)
    {
        instance.doorLocked = newDoorLocked;
        instance.doorClosed = newDoorClosed;
        instance.doorOpen = newDoorOpen;

        // Reapplies the current state so the new sprites show at once; locked takes priority over
        // open.
        if(instance.isLocked)
        {
            instance.visual.sprite = instance.doorLocked;
        }
        else
        {
            if (instance.isOpen)
            {
                instance.visual.sprite = instance.doorOpen;
            }
            else
            {
                instance.visual.sprite = instance.doorClosed;
            }
        }
    }

    public static void Reset()
    {
        // Closes before locking; a door that is already locked is left untouched.
        if(!GetIsDoorLocked())
        {
            instance.SetIsOpenAndUpdate(false);
            instance.SetIsLockedAndUpdate(true);
        }
    }
}
